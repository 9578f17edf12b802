/*
 * Defines the knowledge panel's user options as a settings page for editing in a property grid.
 * Each property reads a private backing field and writes through the base class's UpdateSetting,
 * passing that field by reference. The System.ComponentModel attributes supply each option's
 * display name, description, category and default.
 */
using System.ComponentModel;
using System.Drawing.Design;

using Common.Settings;
using Common.WinForms;

using TheBlackRoom.WinForms.Helpers.ListBoxHelpers;


namespace Crossfire.GamePanels.KnowledgePanel
{
    /// <summary>
    /// DefaultProperty makes Display Size the entry a PropertyGrid selects first when this page is
    /// shown.
    /// </summary>
    [DefaultProperty(nameof(DisplaySize))]
    public class GameSettingsKnowledgeDisplay : SettingsPage
    {
        public override string SettingsDefaultGroupName { get { return "Knowledge Panel"; } }
        public override string SettingsDefaultDisplayName { get { return "General"; } }

        [TypeConverter(typeof(EnumDescriptionConverter))]
        [DefaultValue(ListBoxMouseWheelScrollAmounts.OneItem)]
        [SortedCategory("Mouse Behaviour", 0)]
        [DisplayName("Mouse Wheel Scroll")]
        [Description("Amount to scroll the listbox when using the mouse scroll wheel")]
        public ListBoxMouseWheelScrollAmounts MouseWheelScrollAmount { get { return _MouseWheelScrollAmount; } set { UpdateSetting(ref _MouseWheelScrollAmount, value); } }
        /// <summary>
        /// Keep this initializer equal to the DefaultValue attribute above. DefaultValue never
        /// assigns the field; it only tells the grid and serializers which value counts as the
        /// default for resetting and highlighting.
        /// </summary>
        private ListBoxMouseWheelScrollAmounts _MouseWheelScrollAmount = ListBoxMouseWheelScrollAmounts.OneItem;
        
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [DefaultValue(GameSettings.RowDisplayHeights._32)]
        [SortedCategory("Display", 1)]
        [DisplayName("Display Size")]
        public GameSettings.RowDisplayHeights DisplaySize { get { return _DisplaySize; } set { UpdateSetting(ref _DisplaySize, value); } }
        private GameSettings.RowDisplayHeights _DisplaySize = GameSettings.RowDisplayHeights._32;

        /// <summary>
        /// Shares the ("Display", 1) category pair with Display Size, so both options are grouped
        /// together.
        /// </summary>
        [DefaultValue(true)]
        [SortedCategory("Display", 1)]
        [DisplayName("Sort Knowledge")]
        [Description("Sort knowledge list alphabetically")]
        public bool SortKnowledge { get { return _SortKnowledge; } set { UpdateSetting(ref _SortKnowledge, value); } }
        private bool _SortKnowledge = true;

        [DefaultValue(false)]
        [SortedCategory("Behaviour", 2)]
        [DisplayName("Regex Search")]
        [Description("Search with Regular Expressions in search bar")]
        public bool RegexSearch { get { return _RegexSearch; } set { UpdateSetting(ref _RegexSearch, value); } }
        /// <summary>
        /// No initializer is needed, because the bool default of false already matches
        /// DefaultValue(false).
        /// </summary>
        private bool _RegexSearch;
    }
}
