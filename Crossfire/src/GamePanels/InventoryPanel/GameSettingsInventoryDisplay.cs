/*
 * Holds the general inventory panel settings: mouse bindings, wheel scroll amount, inline
 * container items, a separate container panel, the number of saved find recents and regex
 * searching. Each setter passes the new value to UpdateSetting along with a reference to its
 * backing field. The attributes give a property grid each setting's display name, description,
 * category and default value.
 */
using Common;
using Common.Settings;
using Common.WinForms;
using Crossfire.Properties;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Forms;
using ListBoxHelpers = TheBlackRoom.WinForms.Helpers.ListBoxHelpers;

namespace Crossfire.GamePanels.InventoryPanel
{
    /// <summary>
    /// Makes AlternateMouseBindings the property a property grid selects first.
    /// </summary>
    [DefaultProperty("AlternateMouseBindings")]
    public class GameSettingsInventoryDisplay : SettingsPage
    {
        /// <summary>
        /// These initializers match the DefaultValue attributes below. The true and 10 defaults are
        /// set here, while the false defaults come from the language default for Boolean.
        /// </summary>
        private Boolean _AlternateMouseBindings;
        private Boolean _InlineContainedItems = true;
        private Boolean _UseContainerPanel = true;
        private ListBoxHelpers.ListBoxMouseWheelScrollAmounts _MouseWheelScrollAmount;
        private Int32 _SavedFindRecents = 10;
        private Boolean _RegexSearch;

        public override String SettingsDefaultGroupName { get { return "Inventory Panel"; } }
        public override String SettingsDefaultDisplayName { get { return "General"; } }

        [DefaultValue(false)]
        [SortedCategory("Mouse Behaviour", 0), DisplayName("GTK Mouse Bindings")]
        [Description("Use alternate mouse bindings - examine is left click, take/drop is right click, context menu is shift right click")]
        public Boolean AlternateMouseBindings { get { return _AlternateMouseBindings; } set { UpdateSetting(ref _AlternateMouseBindings, value); } }

        /// <summary>
        /// Grouped with AlternateMouseBindings under the category keyed 0, and its enum values are
        /// shown through EnumDescriptionConverter.
        /// </summary>
        [DefaultValue(ListBoxHelpers.ListBoxMouseWheelScrollAmounts.WheelDeltaDevice)]
        [SortedCategory("Mouse Behaviour", 0), DisplayName("Mouse Wheel Scroll")]
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [Description("Amount to scroll the listbox when using the mouse scroll wheel")]
        public ListBoxHelpers.ListBoxMouseWheelScrollAmounts MouseWheelScrollAmount { get { return _MouseWheelScrollAmount; } set { UpdateSetting(ref _MouseWheelScrollAmount, value); } }

        [DefaultValue(true)]
        [SortedCategory("Behaviour", 1), DisplayName("Inline Contained Items")]
        [Description("Display container items underneath and inset from open container")]
        public Boolean InlineContainedItems { get { return _InlineContainedItems; } set { UpdateSetting(ref _InlineContainedItems, value); } }

        /// <summary>
        /// As the description warns, with this on, closing the container panel also closes the
        /// container.
        /// </summary>
        [DefaultValue(true)]
        [SortedCategory("Behaviour", 1), DisplayName("Use Container Panel")]
        [Description("Use a separate container panel for opened container. Note that when closing the panel, the container will be also be closed.")]
        public Boolean UseContainerPanel { get { return _UseContainerPanel; } set { UpdateSetting(ref _UseContainerPanel, value); } }

        /// <summary>
        /// The default of 10 here matches the _SavedFindRecents initializer, and the setter passes
        /// any Int32 on to UpdateSetting as given.
        /// </summary>
        [DefaultValue(10)]
        [SortedCategory("Find", 5), DisplayName("Saved Find Recents")]
        [Description("Number of recent searches to save")]
        public Int32 SavedFindRecents { get { return _SavedFindRecents; } set { UpdateSetting(ref _SavedFindRecents, value); } }

        /// <summary>
        /// Left false by default, so find uses plain matching unless this is turned on.
        /// </summary>
        [DefaultValue(false)]
        [SortedCategory("Find", 5), DisplayName("Regex Search")]
        [Description("Find using Regular Expressions")]
        public Boolean RegexSearch { get { return _RegexSearch; } set { UpdateSetting(ref _RegexSearch, value); } }
    }
}
