/*
 * Keeps the settings pages of one XML file. The constructor reads the file's root element once,
 * and RequestSettingsPage builds each page lazily: it looks in memory first, then deserializes the
 * matching Setting element, and otherwise makes a new instance. Requested pages are held in one
 * container. The manager subscribes to each page's SettingChanged, so every non-manual change
 * rewrites the whole file through SaveSettings. An element matches a page when its xsi:type equals
 * the class's simple name and its SettingsID attribute equals the page's ID. Import copies values
 * into pages already requested rather than replacing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Common.Settings
{
	public class SettingsManager
	{
		public static Logger Logger { get; } = new Logger(nameof(SettingsManager), Logger.Levels.Info);

		SettingsContainer _Settings = new SettingsContainer();
		/// <summary>
		/// Display info keyed by SettingsID, one entry per requested page, each pointing at the
		/// same instance held in _Settings.
		/// </summary>
		Dictionary<string, SettingsPageDisplay> _SettingInfo = new Dictionary<string, SettingsPageDisplay>();

		string SettingsFilename;
		/// <summary>
		/// Root element of the file as read at construction. It stays null if the file is missing
		/// or unreadable; LoadSettingsPage then finds nothing and pages start as new instances.
		/// ExportSettings re-adds this element's unrequested entries on every save.
		/// </summary>
		XElement SettingsRootElement;

		public SettingsManager(string Filename, string Description)
		{
			SettingsFilename = Filename;
			this.Description = Description;

			LoadSettings();
		}

		public string Description { get; private set; }

		public IEnumerable<SettingsPageDisplay> SettingsDisplay { get { return _SettingInfo.Values; } }
		public IEnumerable<SettingsPage> SettingsPages { get { return _Settings.SettingPages; } }

		public SettingsPageDisplay GetSettingsDisplay(SettingsPage settingsPage)
		{
			if (settingsPage == null)
				return null;

			return _SettingInfo.Values.FirstOrDefault(x => x.SettingsPage == settingsPage);
		}

		public IEnumerable<SettingsPageDisplay> GetSettingsDisplay(IEnumerable<SettingsPage> settingsPages)
		{
			if (settingsPages == null)
				return Enumerable.Empty<SettingsPageDisplay>();

			// The result is lazy over _SettingInfo, and settingsPages is enumerated again by
			// Contains for each display entry.
			return _SettingInfo.Values.Where(x => settingsPages.Contains(x.SettingsPage));
		}

		private void LoadSettings()
		{
			// A missing file is not an error: the manager starts empty, and the first save creates
			// the file.
			if (!System.IO.File.Exists(SettingsFilename))
				return;

			try
			{
				SettingsRootElement = XElement.Load(SettingsFilename);
				Logger.Info("Loaded settings file {0}", SettingsFilename);
			}
			catch (Exception ex)
			{
				// A malformed file is logged and ignored, leaving SettingsRootElement null, so
				// later saves write only the requested pages.
				Logger.Critical("Invalid or malformed settings file {0}", SettingsFilename);
				Logger.Debug("{0}", ex.Message);
				return;
			}
		}

		public bool SaveSettings()
		{
			return ExportSettings(SettingsFilename);
		}

		/// <summary>
		/// Writes all pages currently held, including any that were never changed, and keeps the
		/// loaded file's entries for pages not yet requested; returns false instead of throwing on
		/// failure.
		/// </summary>
		public bool ExportSettings(string Filename)
		{
			try
			{
				using (var sw = new System.IO.StreamWriter(Filename))
				{
					var doc = new XDocument();
					using (var xw = doc.CreateWriter())
						GroupSerializer.Serialize(xw, _Settings);

					if (SettingsRootElement != null)
					{
						foreach (var element in SettingsRootElement.Elements("Setting"))
						{
							// An entry is copied only when no held page has the same type name and
							// SettingsID, so a requested page's current values take the place of
							// its old entry instead of sitting beside it.
							if (!_Settings.SettingPages.Any(p => IsSettingElement(element, p.GetType(), p.SettingsID)))
								doc.Root.Add(new XElement(element));
						}
					}

					doc.Root.Save(sw);
					Logger.Info("Saved all settings to {0}", Filename);

					return true;
				}
			}
			catch (Exception ex)
			{
				Logger.Critical("Failed to save settings to {0}", Filename);
				Logger.Debug("{0}", ex.Message);
				return false;
			}
		}

		public bool ImportSettings(string Filename)
		{
			if (!System.IO.File.Exists(Filename))
				return false;

			XElement rootElement;

			try
			{
				rootElement = XElement.Load(Filename);
			}
			catch (Exception ex)
			{
				Logger.Critical("Invalid or malformed settings file {0}", Filename);
				Logger.Debug("{0}", ex.Message);
				return false;
			}

			// Only pages already requested are updated; the file's entries for other pages are
			// ignored, and the imported root does not become SettingsRootElement.
			foreach (var settingsPage in _Settings.SettingPages)
			{
				var settingsType = settingsPage.GetType();

				try
				{
					// Descendants searches at any depth, while ExportSettings only looks at direct
					// children of the root.
					var settingElement = rootElement.Descendants("Setting").FirstOrDefault(x => IsSettingElement(x, settingsType, settingsPage.SettingsID));

					if (settingElement == null)
						continue;

					using (XmlReader xr = settingElement.CreateReader())
					{
						var settingsPageTemp= RootSerializer.Deserialize(xr);

						if (settingsPageTemp == null)
							continue;

						// If the element deserializes to a different class than the page's own,
						// the page is left as it is.
						if (settingsPageTemp.GetType() != settingsType)
							continue;

						// Values are copied property by property into the existing instance rather
						// than replacing it, so the manager's subscription, the display entry and
						// any bindings stay attached to the same object. Get-only properties such
						// as the default names fail the CanWrite/CanRead test and are skipped.
						// Each setter runs normally, so a setter that uses UpdateSetting raises
						// SettingChanged and causes a save for each changed value.
						PropertyInfo[] PropertyList = settingsType.GetProperties();
						if (PropertyList == null)
							continue;

						foreach (var property in PropertyList)
						{
							if (!property.CanWrite || !property.CanRead)
								continue;

							property.SetValue(settingsPage, property.GetValue(settingsPageTemp));
						}

					}

				}
				catch (Exception ex)
				{
					// A failure on one page ends the import with false; pages handled before it
					// keep their imported values.
					Logger.Debug("{0}", ex.Message);
					return false;
				}

			}

			return true;
		}

		/// <summary>
		/// Returns default(T) rather than throwing when no file was loaded, no element matches, the
		/// element deserializes to another type, or reading fails.
		/// </summary>
		private T LoadSettingsPage<T>(string SettingsID) where T : SettingsPage
		{
			if (string.IsNullOrEmpty(SettingsID))
				throw new ArgumentNullException(nameof(SettingsID));

			if (SettingsRootElement == null)
				return default(T);

			try
			{
				var settingElement = SettingsRootElement.Descendants("Setting").FirstOrDefault(x => IsSettingElement(x, typeof(T), SettingsID));

				if (settingElement == null)
					return default(T);

				using (XmlReader xr = settingElement.CreateReader())
				{
					if (!(RootSerializer.Deserialize(xr) is T settingsPage))
						return default(T);

					Logger.Info("Loaded SettingPage '{0}'", SettingsID);
					return settingsPage;
				}

			}
			catch (Exception ex)
			{
				Logger.Critical("Failed to load SettingPage '{0}'", SettingsID);
				Logger.Debug("{0}", ex.Message);
				return default(T);
			}

		}

		/// <summary>
		/// Looks the page up by SettingsID alone. If that ID was requested with a different page
		/// class, the cast fails and an InvalidCastException is thrown instead of a second page
		/// being created.
		/// </summary>
		private T GetSettingsPage<T>(string SettingsID) where T : SettingsPage
		{
			if (string.IsNullOrEmpty(SettingsID))
				throw new ArgumentNullException(nameof(SettingsID));

			SettingsPage settingsPage = (from x in _Settings.SettingPages where x.SettingsID == SettingsID select x).FirstOrDefault();
			if (settingsPage == null)
				return default(T);
			T typed = settingsPage as T;
			if (typed == null)
				throw new InvalidCastException("Requested SettingPage " + SettingsID + " with type " + typeof(T).Name + " but object is " + settingsPage.GetType().Name);

			return typed;
		}

		public T RequestSettingsPage<T>(string SettingsID, string SettingsGroupName = null, string SettingsDisplayName = null) where T : SettingsPage, new()
		{
			if (string.IsNullOrEmpty(SettingsID))
				throw new ArgumentNullException(nameof(SettingsID));

			T settingsPage = GetSettingsPage<T>(SettingsID);
			if (settingsPage != null)
				return settingsPage;

			settingsPage = LoadSettingsPage<T>(SettingsID);
			if (settingsPage == null)
			{
				// The base constructor has already set SettingsID to the class name; the requested
				// ID replaces it here.
				settingsPage = new T() { SettingsID = SettingsID };
				Logger.Info("Created SettingPage '{0}'", SettingsID);
			}

			// Explicit names win over the page's defaults; for example, a null SettingsGroupName
			// takes SettingsDefaultGroupName.
			_SettingInfo[SettingsID] = new SettingsPageDisplay()
			{
				SettingsGroupName = SettingsGroupName ?? settingsPage.SettingsDefaultGroupName,
				SettingsDisplayName = SettingsDisplayName ?? settingsPage.SettingsDefaultDisplayName,
				SettingsPage = settingsPage,
			};

			_Settings.SettingPages.Add(settingsPage);

			// Subscribing only after loading or creating the page means assignments made during
			// deserialization do not trigger saves.
			settingsPage.SettingChanged += Settings_SettingsChanged;

			return settingsPage;
		}

		public void ManuallyTriggerSettingChanged(bool OnlyIfDifferent = false)
		{
			foreach (var settingsPage in this._Settings.SettingPages)
				settingsPage.ManuallyTriggerSettingChanged(OnlyIfDifferent);
		}

		void Settings_SettingsChanged(object sender, SettingChangedEventArgs e)
		{
			// Manual triggers only re-announce current values, so they are neither logged nor
			// saved.
			if (e.ManualTrigger)
				return;

			var settingsPage = sender as SettingsPage;

			Logger.Info("Changed '{0}->{1}' from '{2}' to '{3}'", settingsPage?.SettingsID, e.SettingName, e.OldValue, e.NewValue);


			// Each change saves the whole file at once, with no batching.
			SaveSettings();
		}

		private static XmlSerializer _GroupSerializer;
		/// <summary>
		/// Built once, on first use, with the page types found at that moment; classes in
		/// assemblies loaded later are not known to it.
		/// </summary>
		private static XmlSerializer GroupSerializer
		{
			get
			{
				if (_GroupSerializer == null)
					_GroupSerializer = new XmlSerializer(typeof(SettingsContainer), GetSettingsTypes());
				return _GroupSerializer;
			}
		}

		private static XmlSerializer _RootSerializer;
		/// <summary>
		/// Reads a single page whose root element is Setting. The page is typed as SettingsPage, so
		/// the concrete class is chosen from xsi:type.
		/// </summary>
		private static XmlSerializer RootSerializer
		{
			get
			{
				if (_RootSerializer == null)
					_RootSerializer = new XmlSerializer(typeof(SettingsPage), null, GetSettingsTypes(), new XmlRootAttribute("Setting"), null);
				return _RootSerializer;
			}
		}

		/// <summary>
		/// Concrete subclasses of SettingsPage from every loaded assembly, ordered by full name so
		/// the serializers get the same list whatever the assembly load order.
		/// </summary>
		private static Type[] GetSettingsTypes()
		{
			return AppDomain.
				CurrentDomain.GetAssemblies().
				SelectMany(x => GetAssemblyTypesWithoutException(x)).
				Where(x => x.IsClass && !x.IsAbstract && typeof(SettingsPage).IsAssignableFrom(x)).
				OrderBy(x => x.FullName).
				Distinct().
				ToArray();
		}

		private static Type[] GetAssemblyTypesWithoutException(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException)
			{
				// Failing to load one assembly can be expected due to dependency requirements.
			}
			catch (Exception ex)
			{
				// Log, but don't throw. This is an error, but not fatal.
				Logger.Error("Failed to get assembly types from " + assembly.FullName + ": " + ex.Message);
			}

			return new Type[0];
		}

		static XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";

		/// <summary>
		/// Matches on the class's simple Name, not its full name, and on an exact, case-sensitive
		/// SettingsID. An element missing either attribute does not match a non-null ID.
		/// </summary>
		static bool IsSettingElement(XElement element, Type settingsType, string settingsID)
		{
			return (string)element.Attribute(xsi + "type") == settingsType.Name &&
				(string)element.Attribute("SettingsID") == settingsID;
		}
	}

	[XmlRootAttribute("Settings")]
	public class SettingsContainer
	{
		public const string SettingsGroup = "Settings";
		public const string SettingsElement = "Setting";

		/// <summary>
		/// Each page is written as a Setting element directly under the Settings root, and the
		/// serializer's extra types add xsi:type to tell the subclasses apart.
		/// </summary>
		[XmlElement(SettingsElement)]
		public List<SettingsPage> SettingPages { get; } = new List<SettingsPage>();
	}

	public class SettingsPageDisplay
	{
		public string SettingsGroupName { get; set; }
		public string SettingsDisplayName { get; set; }
		public SettingsPage SettingsPage { get; set; }
	}
}
