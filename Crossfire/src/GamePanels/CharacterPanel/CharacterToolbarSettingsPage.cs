/*
 * Adds one setting to the inherited toolbar settings: the display style of the Panel toolbar
 * buttons. It defaults to Hidden, is listed under the game panel category, and its value is passed
 * through UpdateSetting with its own property name.
 */
using Common.Settings;
using Common.WinForms;
using System.ComponentModel;
using System.Windows.Forms;

namespace Crossfire.GamePanels.CharacterPanel
{
    public class CharacterToolbarSettingsPage : ToolbarSettingsPage
    {
        private ToolbarDisplayStyles _PanelToolbar;

        [TypeConverter(typeof(EnumDescriptionConverter))]
        [DefaultValue(ToolbarDisplayStyles.Hidden)]
        [SortedCategory(CategoryGamePanelName, CategoryGamePanel)]
        [DisplayName("Panel Toolbar")]
        [Description("Display style of Panel toolbar buttons")]
        public ToolbarDisplayStyles PanelToolbar
        {
            get { return _PanelToolbar; }
            set { UpdateSetting(ref _PanelToolbar, value, nameof(PanelToolbar)); }
        }
    }
}
