/*
 * A settings page for the mini map. Each property is backed by a field and written through
 * UpdateSetting, and the field initializers match the DefaultValue attributes. The Size setting is
 * hidden from XmlSerializer and stored instead through a string property that uses the Size type
 * converter with the invariant culture.
 */
using Common.Settings;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

namespace Crossfire.GamePanels.MiniMapPanel
{
    /// <summary>
    /// Settings page for the mini map, requested by the panel under the id "minimapdisplay".
    /// </summary>
    [DefaultProperty(nameof(HighlightPlayer))]
    public class GameSettingsMiniMapDisplay : SettingsPage
    {
        /// <summary>
        /// DefaultValue does not assign values, so these initializers are what actually give a new
        /// page its defaults.
        /// </summary>
        private bool _HighlightPlayer = true;
        private bool _HighlightViewport = true;
        private Size _MinimumTileSize = new Size(8, 8);
        private int _SavedMapCount = 10;
        private bool _ShowSavedMaps = true;

        public override string SettingsDefaultGroupName => "Mini Map";
        public override string SettingsDefaultDisplayName => "General";

        [DefaultValue(true)]
        [SortedCategory("Display", 1)]
        [DisplayName("Highlight Player")]
        [Description("Draw a box around the player")]
        public bool HighlightPlayer { get => _HighlightPlayer; set => UpdateSetting(ref _HighlightPlayer, value); }

        [DefaultValue(true)]
        [SortedCategory("Display", 1)]
        [DisplayName("Highlight Viewport")]
        [Description("Draw a box around the area the server shows")]
        public bool HighlightViewport { get => _HighlightViewport; set => UpdateSetting(ref _HighlightViewport, value); }

        /// <summary>
        /// XmlIgnore keeps XmlSerializer from writing the Size itself; the value is saved through
        /// XML_MinimumTileSize.
        /// </summary>
        [DefaultValue(typeof(Size), "8, 8")]
        [SortedCategory("Display", 1)]
        [DisplayName("Minimum Tile Size")]
        [Description("Smallest tile size in pixels; a map that does not fit is drawn around the player")]
        [XmlIgnore]
        public Size MinimumTileSize { get => _MinimumTileSize; set => UpdateSetting(ref _MinimumTileSize, value); }

        /// <summary>
        /// The property is hidden from the property grid and from the editor, but XmlElement gives
        /// it the element name MinimumTileSize.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(nameof(MinimumTileSize))]
        [DefaultValue("8, 8")]
        public string XML_MinimumTileSize
        {
            // The invariant culture always yields "8, 8" with a comma, whatever the user's list
            // separator is.
            get => TypeDescriptor.GetConverter(typeof(Size)).ConvertToInvariantString(MinimumTileSize);
            // Writing through MinimumTileSize sends a loaded value through UpdateSetting like any
            // other change.
            set => MinimumTileSize = (Size)TypeDescriptor.GetConverter(typeof(Size)).ConvertFromInvariantString(value);
        }

        [DefaultValue(10)]
        [SortedCategory("Saved Maps", 2)]
        [DisplayName("Saved Map Count")]
        [Description("Number of maps kept in the saved map list")]
        public int SavedMapCount { get => _SavedMapCount; set => UpdateSetting(ref _SavedMapCount, value); }

        [DefaultValue(true)]
        [SortedCategory("Saved Maps", 2)]
        [DisplayName("Show Saved Maps")]
        [Description("Show the saved map list")]
        public bool ShowSavedMaps { get => _ShowSavedMaps; set => UpdateSetting(ref _ShowSavedMaps, value); }
    }
}
