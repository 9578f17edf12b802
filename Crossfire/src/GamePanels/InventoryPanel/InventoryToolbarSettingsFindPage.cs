/*
 * Extends the base toolbar settings page with a single extra value, the display style of the Find
 * toolbar buttons. Its setter goes through UpdateSetting like the base page's settings, and its
 * default is Both.
 */
using Common.WinForms;
using Crossfire.Properties;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Crossfire.GamePanels.InventoryPanel
{
    /// <summary>
    /// Toolbar settings page that adds the Find toolbar style; used alone by panels without
    /// filter/sort.
    /// </summary>
    public class InventoryToolbarSettingsFindPage : ToolbarSettingsPage
    {
        /// <summary>
        /// This initialiser and the DefaultValue on FindToolbar below must both stay Both.
        /// </summary>
        private ToolbarSettingsPage.ToolbarDisplayStyles _FindToolbar = ToolbarSettingsPage.ToolbarDisplayStyles.Both;
        
        /// <summary>
        /// The category name and order come from the base page's constants, so this setting is
        /// listed beside the base page's own toolbar settings.
        /// </summary>
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [DefaultValue(ToolbarSettingsPage.ToolbarDisplayStyles.Both)]
        [SortedCategory(CategoryGamePanelName, CategoryGamePanel), DisplayName("Find Toolbar")]
        [Description("Display style of Find toolbar buttons")]
        public ToolbarSettingsPage.ToolbarDisplayStyles FindToolbar { get { return _FindToolbar; } set { UpdateSetting(ref _FindToolbar, value); } }
    }
}
