/*
 * Base class for a group of settings exposed as public properties. Subclasses route their setters
 * through UpdateSetting, which stores a changed value, raises PropertyChanged, refreshes WinForms
 * bindings registered with BindSetting, and then raises SettingChanged. Reflection helpers read,
 * write, compare and reset properties by name, treating each property's DefaultValueAttribute as
 * its default. The manual-trigger methods re-announce current values with ManualTrigger set, so
 * listeners can tell them apart from real edits.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Common.Settings
{
	[DefaultEvent(nameof(SettingChanged))]
	abstract public class SettingsPage : INotifyPropertyChanged
	{
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlIgnore]
		public abstract string SettingsDefaultGroupName { get;}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlIgnore]
		public abstract string SettingsDefaultDisplayName { get; }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlAttribute]
		public string SettingsID { get; set; } = string.Empty;

		/// <summary>
		/// The default ID is the runtime class name; for example, a subclass named Foo gets "Foo".
		/// The XML attribute or RequestSettingsPage can override it.
		/// </summary>
		public SettingsPage()
		{
			this.SettingsID = this.GetType().Name;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string SettingName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(SettingName));
			// Mono's bindings do not follow PropertyChanged, so the bound components are told here.
			foreach (var binding in _Bindings.Where(x => x.BindingMemberInfo.BindingMember == SettingName).ToList())
				binding.ReadValue();
		}

		public event EventHandler<SettingChangedEventArgs> SettingChanged;

		protected void OnSettingChanged(string SettingName, object OldValue, object NewValue, bool ManualTrigger)
		{
			SettingChanged?.Invoke(this, new SettingChangedEventArgs() { SettingName = SettingName, NewValue = NewValue, OldValue = OldValue, ManualTrigger = ManualTrigger });
		}

		/// <summary>
		/// Equal values, compared with object.Equals, raise nothing. Otherwise the field is set
		/// first so that handlers and bindings read the new value, and SettingChanged comes after
		/// the UI refresh. CallerMemberName fills SettingName with the calling property's name.
		/// </summary>
		protected void UpdateSetting<T>(ref T propertyValue, T newValue, [CallerMemberName] string SettingName = "")
		{
			if (Equals(propertyValue, newValue))
				return;

			T prevValue = propertyValue;

			propertyValue = newValue;

			OnPropertyChanged(SettingName);

			OnSettingChanged(SettingName, prevValue, propertyValue, false);
		}

		/// <summary>
		/// Returns false only when the name is not a public read/write property. Without a
		/// DefaultValueAttribute the default is null, so only a null value counts as default. Boxed
		/// values are compared, so [DefaultValue(5)] on a long property never matches: an int is
		/// being compared with a long.
		/// </summary>
		public bool GetSettingIsDefault(string SettingName, out bool IsDefault)
		{
			IsDefault = false;

			PropertyInfo pi = this.GetType().GetProperty(SettingName);
			if (pi == null)
				return false;
			if (!pi.CanWrite || !pi.CanRead)
				return false;

			object DefaultValue = pi.GetCustomAttributes(true).OfType<DefaultValueAttribute>().FirstOrDefault()?.Value;

			object CurrentValue = pi.GetValue(this);

			IsDefault = Equals(DefaultValue, CurrentValue);

			return true;
		}

		public bool CheckSettingIsDefault(string SettingName)
		{
			// A name that cannot be checked is reported as default.
			if (!GetSettingIsDefault(SettingName, out bool result))
				return true;

			return result;
		}

		/// <summary>
		/// Returns false when the property is unknown, not read/write, or already at its default.
		/// Otherwise the value goes through the setter, so a setter using UpdateSetting raises the
		/// usual events.
		/// </summary>
		public bool ResetSettingToDefault(string SettingName)
		{
			PropertyInfo pi = this.GetType().GetProperty(SettingName);
			if (pi == null)
				return false;
			if (!pi.CanWrite || !pi.CanRead)
				return false;

			object DefaultValue = pi.GetCustomAttributes(true).OfType<DefaultValueAttribute>().FirstOrDefault()?.Value;

			object CurrentValue = pi.GetValue(this);

			if (Equals(DefaultValue, CurrentValue))
				return false;

			pi.SetValue(this, DefaultValue);

			return true;
		}

		public bool GetSetting<T>(string SettingName, out T value)
		{
			value = default(T);

			PropertyInfo pi = this.GetType().GetProperty(SettingName);
			if (pi == null)
				return false;

			// The property type must be T or a type derived from it; e.g. a request for object
			// accepts a string property.
			if (!typeof(T).IsAssignableFrom(pi.PropertyType))
				return false;

			if (!pi.CanRead)
				return false;

			value = (T)pi.GetValue(this);

			return true;
		}

		/// <summary>
		/// T itself must fit the property. T=string into an object property is accepted, while
		/// T=object into a string property is rejected even when the value is a string.
		/// </summary>
		public bool SetSetting<T>(string SettingName, T value)
		{
			PropertyInfo pi = this.GetType().GetProperty(SettingName);
			if (pi == null)
				return false;

			if (!pi.PropertyType.IsAssignableFrom(typeof(T)))
				return false;

			if (!pi.CanWrite)
				return false;

			pi.SetValue(this, value);

			return true;
		}

		/// <summary>
		/// OldValue carries the declared default (or null), not a previous value, because none is
		/// kept. With OnlyIfDifferent, a property still at its default is skipped.
		/// </summary>
		public void ManuallyTriggerSettingChanged(string SettingName, bool OnlyIfDifferent)
		{
			PropertyInfo pi = this.GetType().GetProperty(SettingName);
			if (pi == null)
				return;

			if (!pi.CanWrite || !pi.CanRead)
				return;

			object DefaultValue = pi.GetCustomAttributes(true).OfType<DefaultValueAttribute>().FirstOrDefault()?.Value;

			object CurrentValue = pi.GetValue(this);

			if (OnlyIfDifferent && Equals(DefaultValue, CurrentValue))
				return;

			OnSettingChanged(SettingName, DefaultValue, CurrentValue, true);
		}

		/// <summary>
		/// Covers every public read/write property, SettingsID included.
		/// </summary>
		public void ManuallyTriggerSettingChanged(bool OnlyIfDifferent = false)
		{
			PropertyInfo[] PropertyList = this.GetType().GetProperties();
			if (PropertyList == null)
				return;

			foreach (var property in PropertyList)
			{
				if (!property.CanWrite || !property.CanRead)
					continue;

				ManuallyTriggerSettingChanged(property.Name, OnlyIfDifferent);
			}
		}

		/// <summary>
		/// Binds a property of the component to a setting of this page, so the component shows the
		/// setting; with UpdateSetting a change of the component's property is saved back too.
		/// </summary>
		public void BindSetting(IBindableComponent Component, string PropertyName, string SettingName, bool UpdateSetting = true)
		{
			// Formatting is off. The returned Binding is kept so that OnPropertyChanged can push
			// changes into the component and UnbindSetting can find it.
			_Bindings.Add(Component.DataBindings.Add(PropertyName, this, SettingName, false,
				UpdateSetting ? DataSourceUpdateMode.OnPropertyChanged : DataSourceUpdateMode.Never));
		}

		public void UnbindSetting(IBindableComponent Component, string PropertyName, string SettingName)
		{
			// Only the first binding matching component, property and setting is removed.
			var binding = _Bindings.FirstOrDefault(x => x.BindableComponent == Component &&
				x.PropertyName == PropertyName && x.BindingMemberInfo.BindingMember == SettingName);
			if (binding == null)
				return;

			_Bindings.Remove(binding);
			Component.DataBindings.Remove(binding);
		}

		private readonly List<Binding> _Bindings = new List<Binding>();
	}

	/// <summary>
	/// OldValue and NewValue are boxed; for manual triggers OldValue holds the declared default.
	/// </summary>
	public class SettingChangedEventArgs : EventArgs
	{
		public string SettingName { get; set; }
		public object OldValue { get; set; }
		public object NewValue { get; set; }
		public bool ManualTrigger { get; set; }
	}
}
