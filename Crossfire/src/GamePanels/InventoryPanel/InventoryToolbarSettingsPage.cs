/*
 * Extends the find toolbar settings page with one more setting, the display style of the Filter
 * toolbar buttons. The setting is placed in the base page's game panel category.
 */
using Common.Settings;
using Common.WinForms;
using Crossfire.Properties;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Crossfire.GamePanels.InventoryPanel
{
    public class InventoryToolbarSettingsPage : InventoryToolbarSettingsFindPage
    {
        /// <summary>
        /// Starts at Both to match the DefaultValue attribute, so a property grid shows it as
        /// unchanged until it is edited.
        /// </summary>
        private ToolbarSettingsPage.ToolbarDisplayStyles _FilterToolbar = ToolbarSettingsPage.ToolbarDisplayStyles.Both;

        [TypeConverter(typeof(EnumDescriptionConverter))]
        [DefaultValue(ToolbarSettingsPage.ToolbarDisplayStyles.Both)]
        [SortedCategory(CategoryGamePanelName, CategoryGamePanel), DisplayName("Filter Toolbar")]
        [Description("Display style of Filter toolbar buttons")]
        public ToolbarSettingsPage.ToolbarDisplayStyles FilterToolbar { get { return _FilterToolbar; } set { UpdateSetting(ref _FilterToolbar, value); } }
    }
}
