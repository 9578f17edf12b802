using Common.Settings;
using Common.WinForms;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Crossfire.GamePanels
{
    /// <summary>
    /// Names the property the grid selects first when this page is shown, through the
    /// GetDefaultProperty lookup below.
    /// </summary>
    [DefaultProperty(nameof(ShowToolbars))]
    public class ToolbarSettingsPage : SettingsPage, ICustomTypeDescriptor
    {
        /// <summary>
        /// Category numbers set the order of the groups in the grid, so All, Common, Display and
        /// Game Panel appear in that order; keep gaps so a group can be slotted between them.
        /// </summary>
        protected const int CategoryAll = 1;
        protected const string CategoryAllName = "All Toolbars";

        protected const int CategoryCommon = 3;
        protected const string CategoryCommonName = "Common Toolbars";

        protected const int CategoryDisplay = 5;
        protected const string CategoryDisplayName = "Display Toolbars";

        protected const int CategoryGamePanel = 7;
        protected const string CategoryGamePanelName = "Game Panel Toolbars";

        #region Backing Fields

        private bool _ShowToolbars = true;

        private bool _ShowGrips = true;

        /// <summary>
        /// No initialiser, so this starts at the first TabAlignment member, Top, which matches the
        /// DefaultValue on ToolbarLocation.
        /// </summary>
        private TabAlignment _ToolbarLocation;

        private ToolbarDisplayStyles _ViewToolbar = ToolbarDisplayStyles.Both;

        private ToolbarDisplayStyles _SettingsToolbar = ToolbarDisplayStyles.Image;

        private ToolbarDisplayStyles _CommandsToolbar = ToolbarDisplayStyles.Image;

        private ToolbarDisplayStyles _HelpToolbar = ToolbarDisplayStyles.Image;

        #endregion Backing Fields

        #region PropertyGridDesigner - Not Browseable

        /// <summary>
        /// These switches are runtime state, not settings: XmlIgnore keeps them out of the saved
        /// file and Browsable(false) keeps them off the grid. FilterProperties reads them to decide
        /// which toolbar style rows are shown.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlIgnore]
        public bool PropertyGridShowViewToolbar = false;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlIgnore]
        public bool PropertyGridShowSettingsToolbar = true;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlIgnore]
        public bool PropertyGridShowCommandsToolbar = true;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlIgnore]
        public bool PropertyGridShowHelpToolbar = true;

        #endregion PropertyGridDesigner - Not Browseable

        #region ISettingsPage Properties

        /// <summary>
        /// The default display name in settings (use if no display name specified in settings button)
        /// </summary>
        public override string SettingsDefaultDisplayName
        {
            get
            {
                return "Toolbars";
            }
        }

        /// <summary>
        /// The default group name within the settings tree
        /// </summary>
        public override string SettingsDefaultGroupName
        {
            get
            {
                return "Panel";
            }
        }

        #endregion ISettingsPage Properties

        #region All Toolbars Properties

        /// <summary>
        /// Each DefaultValue must match the initial value of its backing field, or the grid shows
        /// the default in bold and Reset restores a different value from the one used at start.
        /// </summary>
        [DefaultValue(true)]
        [SortedCategory(CategoryAllName, CategoryAll)]
        [DisplayName("Show Toolbars")]
        [Description("Shows a toolbar for the panel")]
        public virtual bool ShowToolbars
        {
            get { return _ShowToolbars; }
            // All setters go through UpdateSetting so that every change is handled by the base
            // page in one place.
            set { UpdateSetting(ref _ShowToolbars, value); }
        }

        [DefaultValue(true)]
        [SortedCategory(CategoryAllName, CategoryAll)]
        [DisplayName("Show Grips")]
        [Description("Shows toolbar grips to separate individual toolbars")]
        public virtual bool ShowGrips
        {
            get { return _ShowGrips; }
            set { UpdateSetting(ref _ShowGrips, value); }
        }

        [TypeConverter(typeof(EnumDescriptionConverter))]
        [DefaultValue(TabAlignment.Top)]
        [SortedCategory(CategoryAllName, CategoryAll)]
        [DisplayName("Toolbar Location")]
        [Description("Location of toolbars for the panel")]
        public virtual TabAlignment ToolbarLocation
        {
            get { return _ToolbarLocation; }
            set { UpdateSetting(ref _ToolbarLocation, value); }
        }

        #endregion All Toolbars Properties

        #region Display Toolbars Properties

        /// <summary>
        /// Each member takes its number from ToolStripItemDisplayStyle, so a value can be cast
        /// straight to a button display style; Hidden maps to None. Changing a member's value
        /// breaks that cast and changes what stored settings mean.
        /// </summary>
        public enum ToolbarDisplayStyles
        {
            Hidden = (int)ToolStripItemDisplayStyle.None,
            /// <summary>
            /// EnumDescriptionConverter shows these descriptions in the grid; Hidden has none, so
            /// its member name is shown.
            /// </summary>
            [Description("Text Only")]
            Text = (int)ToolStripItemDisplayStyle.Text,
            [Description("Image Only")]
            Image = (int)ToolStripItemDisplayStyle.Image,
            [Description("Both Image and Text")]
            Both = (int)ToolStripItemDisplayStyle.ImageAndText,
        }

        [TypeConverter(typeof(EnumDescriptionConverter))]
        [DefaultValue(ToolbarDisplayStyles.Both)]
        [SortedCategory(CategoryDisplayName, CategoryDisplay)]
        [DisplayName("View Toolbar")]
        [Description("Display style of View toolbar buttons")]
        public ToolbarDisplayStyles ViewToolbar
        {
            get { return _ViewToolbar; }
            set { UpdateSetting(ref _ViewToolbar, value); }
        }

        #endregion Display Toolbars Properties

        #region Common Toolbars Properties

        [TypeConverter(typeof(EnumDescriptionConverter))]
        [DefaultValue(ToolbarDisplayStyles.Image)]
        [SortedCategory(CategoryCommonName, CategoryCommon)]
        [DisplayName("Settings Toolbar")]
        [Description("Display style of settings toolbar buttons")]
        public ToolbarDisplayStyles SettingsToolbar
        {
            get { return _SettingsToolbar; }
            set { UpdateSetting(ref _SettingsToolbar, value); }
        }

        [TypeConverter(typeof(EnumDescriptionConverter))]
        [DefaultValue(ToolbarDisplayStyles.Image)]
        [SortedCategory(CategoryCommonName, CategoryCommon)]
        [DisplayName("Command Toolbar")]
        [Description("Display style of command toolbar buttons")]
        public ToolbarDisplayStyles CommandsToolbar
        {
            get { return _CommandsToolbar; }
            set { UpdateSetting(ref _CommandsToolbar, value); }
        }

        [TypeConverter(typeof(EnumDescriptionConverter))]
        [DefaultValue(ToolbarDisplayStyles.Image)]
        [SortedCategory(CategoryCommonName, CategoryCommon)]
        [DisplayName("Help Toolbar")]
        [Description("Display style of Help toolbar buttons")]
        public ToolbarDisplayStyles HelpToolbar
        {
            get { return _HelpToolbar; }
            set { UpdateSetting(ref _HelpToolbar, value); }
        }

        #endregion Common Toolbars Properties

        #region ICustomTypeDescriptor

        /// <summary>
        /// Gets the attributes of this component.
        /// </summary>
        /// <returns>The attributes of this component.</returns>
        public AttributeCollection GetAttributes()
        {
            // Each call passes true (noCustomTypeDesc) to get the type's plain reflected metadata.
            // Calling without it would come back through this ICustomTypeDescriptor and recurse.
            return TypeDescriptor.GetAttributes(this, true);
        }

        /// <summary>
        /// Gets the class name of the component.
        /// </summary>
        /// <returns>The name of the type.</returns>
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        /// <summary>
        /// Gets the name of the component.
        /// </summary>
        /// <returns>The name of the component.</returns>
        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        /// <summary>
        /// Gets the type converter for this component.
        /// </summary>
        /// <returns>The type converter for this component.</returns>
        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        /// <summary>
        /// Gets the default event of this component
        /// </summary>
        /// <returns>The default event of this component or null if no default event exists</returns>
        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        /// <summary>
        /// Gets the name of the default property.
        /// </summary>
        /// <returns>The name of the default property of this component or null if no default property exists</returns>
        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        /// <summary>
        /// Gets the object that is editing the specified component and editor type.
        /// </summary>
        /// <param name="editorBaseType">The base type of editor, which is used to differentiate between multiple editors that a component might support.</param>
        /// <returns>An instance of the requested editor type, or null if no editor of the requested type is supported.</returns>
        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        /// <summary>
        /// Gets the events for this type.
        /// </summary>
        /// <returns>The events for this component instance.</returns>
        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Gets the events for this type.
        /// </summary>
        /// <param name="attributes">An array to filter on that will be used as the search criteria with the attributes of the events to return.</param>
        /// <returns>The events for this component instance.</returns>
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        /// <summary>
        /// Gets the properties for this instance of a component.
        /// </summary>
        /// <returns>The properties for this instance of the component.</returns>
        public PropertyDescriptorCollection GetProperties()
        {
            // Passing true avoids re-entering this method; the result is then filtered by the
            // PropertyGridShow switches.
            var collection = TypeDescriptor.GetProperties(this, true);

            // A null or empty collection is returned as it is, because there is nothing to filter.
            if (collection is null || collection.Count == 0) {
                return collection;
            }

            return FilterProperties(collection);
        }

        /// <summary>
        /// Gets the properties for this instance of a component using the attribute array as a filter.
        /// </summary>
        /// <param name="attributes">An array of type Attribute that is used as a filter.</param>
        /// <returns>The filtered properties for this instance of the component.</returns>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes) {
            var collection = TypeDescriptor.GetProperties(this, attributes, true);

            if (collection is null || collection.Count == 0) {
                return collection;
            }

            return FilterProperties(collection);
        }

        /// <summary>
        /// Applies the filter to the collection of properties
        /// </summary>
        /// <param name="properties">collection of properties to filter</param>
        /// <returns>filtered property collection</returns>
        private PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection properties)
        {
            var browseableProperties = properties.OfType<PropertyDescriptor>().ToList();

            if (!PropertyGridShowSettingsToolbar) {
                browseableProperties.RemoveAll(x => x.Name == nameof(SettingsToolbar));
            }

            if (!PropertyGridShowCommandsToolbar) {
                browseableProperties.RemoveAll(x => x.Name == nameof(CommandsToolbar));
            }

            if (!PropertyGridShowHelpToolbar) {
                browseableProperties.RemoveAll(x => x.Name == nameof(HelpToolbar));
            }

            if (!PropertyGridShowViewToolbar) {
                browseableProperties.RemoveAll(x => x.Name == nameof(ViewToolbar));
            }

            return new PropertyDescriptorCollection(browseableProperties.ToArray());
        }

        /// <summary>
        /// Gets an object that owns the specified property.
        /// </summary>
        /// <param name="pd">A <see cref="T:System.ComponentModel.PropertyDescriptor" /> for which to retrieve the owning object.</param>
        /// <returns>An object that owns the specified property.</returns>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every property shown here belongs to this page, so the grid writes edits straight to
            // this instance.
            return this;
        }

        #endregion ICustomTypeDescriptor
    }
}
