/*
 * Defines the saved settings page for the main window: startup behaviour, toolbar visibility and
 * placement, and the sizes of the four docking areas. Every property setter passes its backing
 * field by reference, along with the property name, to UpdateSetting from the SettingsPage base.
 * The attributes drive a property-grid style editor: SortedCategory groups and orders entries,
 * DisplayName and Description label them, and DefaultValue marks the value that matches each field
 * initializer. StartupSize is excluded from XML serialization and is stored through the string
 * property XML_StartupSize instead.
 */
using System.Drawing;
using System.ComponentModel;

using Common.Settings;

namespace Crossfire.Forms
{
	/// <summary>
	/// Settings for the main window display
	/// </summary>
	[DefaultPropertyAttribute("MaximizeOnStartup")]
	public class GameSettingsMainDisplay : SettingsPage
	{
		/// <summary>
		/// The values start at 1, so a zero value matches no named location.
		/// </summary>
		public enum ToolBarLocations
        {
			Top = 1,
			Bottom = 2,
			Left = 3,
			Right = 4
		}

		public const string ID="maindisplay";

		public override string SettingsDefaultGroupName { get { return "Client Setup"; } }
		public override string SettingsDefaultDisplayName { get { return "Interface"; } }

		private bool	_MaximizeOnStartup = false;
		/// <summary>
		/// This must stay equal to the "1024, 768" DefaultValue on both StartupSize and
		/// XML_StartupSize. Otherwise editors and serializers that compare against DefaultValue
		/// would treat the initial size as changed.
		/// </summary>
		private System.Drawing.Size _StartupSize = new System.Drawing.Size(1024,768);
		private bool _DisplayAboutBox=true;
		private bool	_ShowStatusToolBar=true;
		private bool	_ShowPanelToolBar=true;
		private ToolBarLocations _Location = ToolBarLocations.Top;
		private bool _ShowQuickKeysToolBar = true;
		private bool	_LockDocking=false;

      /// <summary>
      /// Going by the property descriptions, a value below 1 is a fraction and a value above 1 is
      /// pixels. So 0.26 of a 1024-pixel-wide window would be about 266 pixels.
      /// </summary>
      private double _DockLeftPortion=0.26;
      private double _DockRightPortion=0.26;
      /// <summary>
      /// Unlike the other three, this default is above 1, so by the descriptions it is a fixed 75
      /// pixels rather than a fraction.
      /// </summary>
      private double _DockTopPortion=75;
      private double _DockBottomPortion=0.325;


		[DefaultValueAttribute(false)]
		[SortedCategory("Startup Options", 1)]
		[DisplayName("Maximize on Startup")]
		[Description("Maximize Main Window on startup")]
		public bool MaximizeOnStartup
		{
			get { return _MaximizeOnStartup; }
			set { UpdateSetting(ref _MaximizeOnStartup,value,"MaximizeOnStartup"); }
		}

		/// <summary>
		/// The type-and-string form of the attribute converts "1024, 768" into a Size, so it can be
		/// compared with the property's actual Size value.
		/// </summary>
		[DefaultValueAttribute(typeof(System.Drawing.Size),"1024, 768")]
		[SortedCategory("Startup Options", 1)]
		[DisplayName("Startup Size")]
		[Description("Main Window Size on startup")]
		[System.Xml.Serialization.XmlIgnore]
		public Size StartupSize
		{ 
			get { return _StartupSize; }
			set { UpdateSetting(ref _StartupSize,value,"StartupSize"); }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)] 
      [System.Xml.Serialization.XmlElement("StartupSize")]
		[DefaultValueAttribute("1024, 768")]
		public string XML_StartupSize
		{ 
			// The Size TypeConverter writes an invariant-culture string such as "1024, 768", so
			// the saved form does not depend on the user's locale.
			get { return System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Drawing.Size)).ConvertToInvariantString(StartupSize);}
			// Assigning through StartupSize rather than the field keeps loading on the
			// UpdateSetting path. A string the converter cannot parse throws here.
			set { StartupSize = (Size)System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Drawing.Size)).ConvertFromInvariantString(value); }
		}
		

		[DefaultValueAttribute(true)]
		[SortedCategory("Startup Options", 1)]
		[DisplayName("Display About Box")]
		[Description("Display About Box on startup")]
		public bool DisplayAboutBox
		{
			get { return _DisplayAboutBox; }
			set { UpdateSetting(ref _DisplayAboutBox,value,"DisplayAboutBox"); }
		}

		[DefaultValueAttribute(true)]
		[SortedCategory("Main Window Display", 3)]
		[DisplayName("Show Status ToolBar")]
		[Description("Shows a Status ToolBar for the window")]
		public bool ShowStatusToolBar
		{
			get { return _ShowStatusToolBar; }
			set { UpdateSetting(ref _ShowStatusToolBar,value,"ShowStatusToolBar"); }
		}

		[DefaultValueAttribute(true)]
		[SortedCategory("Main Window Display", 3)]
		[DisplayName("Show Panel ToolBar")]
		[Description("Shows a Panel ToolBar for the window")]
		public bool ShowPanelToolBar
		{
			get { return _ShowPanelToolBar; }
			set { UpdateSetting(ref _ShowPanelToolBar,value,"ShowPanelToolBar"); }
		}

		[DefaultValueAttribute(ToolBarLocations.Top)]
		[SortedCategory("Main Window Display", 3)]
		[DisplayName("Panel ToolBar Location")]
		[Description("Location of Panel ToolBar within the window")]
		public ToolBarLocations PanelToolBarLocation
		{
			get { return _Location; }
			set { UpdateSetting(ref _Location,value,"PanelToolBarLocation"); }
		}

		[DefaultValueAttribute(true)]
		[SortedCategory("Main Window Display", 3)]
		[DisplayName("Show Quick Keys Toolbar")]
		[Description("Shows a QuickKeys Toolbar for the window")]
		public bool ShowQuickKeysToolBar
		{
			get { return _ShowQuickKeysToolBar; }
			set { UpdateSetting(ref _ShowQuickKeysToolBar, value, "ShowQuickKeysToolBar"); }
		}

      [DefaultValueAttribute(0.26)]
      [SortedCategory("Game Panel Docking", 5)]
      [DisplayName("Dock Left Portion")]
      [Description("Size of the left docking area. Values < 1 specifies the size in portion, values > 1 specifies pixels")]
      public double DockLeftPortion {
            get { return _DockLeftPortion; }
            set { UpdateSetting(ref _DockLeftPortion,value,"DockLeftPortion"); }
      }
      [DefaultValueAttribute(0.26)]
      [SortedCategory("Game Panel Docking", 5)]
      [DisplayName("Dock Right Portion")]
      [Description("Size of the right docking area. Values < 1 specifies the size in portion, values > 1 specifies pixels")]
      public double DockRightPortion {
            get { return _DockRightPortion; }
            set { UpdateSetting(ref _DockRightPortion,value,"DockRightPortion"); }
      }
      /// <summary>
      /// The d suffix makes the attribute hold a double, matching the property type. A plain 75
      /// would be stored as an int and would not compare equal to the double value.
      /// </summary>
      [DefaultValueAttribute(75d)]
      [SortedCategory("Game Panel Docking", 5)]
      [DisplayName("Dock Top Portion")]
      [Description("Size of the top docking area. Values < 1 specifies the size in portion, values > 1 specifies pixels")]
      public double DockTopPortion {
            get { return _DockTopPortion; }
            set { UpdateSetting(ref _DockTopPortion,value,"DockTopPortion"); }
      }
      [DefaultValueAttribute(0.325)]
      [SortedCategory("Game Panel Docking", 5)]
      [DisplayName("Dock Bottom Portion")]
      [Description("Size of the bottom docking area. Values < 1 specifies the size in portion, values > 1 specifies pixels")]
      public double DockBottomPortion {
            get { return _DockBottomPortion; }
            set { UpdateSetting(ref _DockBottomPortion,value,"DockBottomPortion"); }
      }
      [DefaultValueAttribute(false)]
      [SortedCategory("Game Panel Docking", 5)]
      [DisplayName("Lock Docking")]
      [Description("Locks the Game Panels so they cannot be undocked")]
      public bool LockDocking {
            get { return _LockDocking; }
            set { UpdateSetting(ref _LockDocking,value,"LockDocking"); }
      }
		
	}//class GameSettingsMainDisplay
}//namespace Crossfire.Forms
