/*
 * Settings page with one on/off option, on by default, for showing command messages in the game
 * panel, plus the group and page names it reports.
 */
using System.ComponentModel;

namespace Crossfire.GameSettings
{
    [DefaultProperty("DisplayCommands")]
    public class GameSettingsGamePanels : Common.Settings.SettingsPage
    {
        public const string ID = "gamepanels";

        bool _DisplayCommands = true;

        [DefaultValue(true)]
        [SortedCategory("Commands", 1)]
        [DisplayName("Display Commands"), Description("Display command messages sent to server by buttons, menus, drag/drop, etc in the Game Panel")]
        public bool DisplayCommands
        {
            get { return _DisplayCommands; }
            // The field goes by reference, with the property's name as a string, which a rename
            // must keep in step.
            set { UpdateSetting(ref _DisplayCommands, value, "DisplayCommands"); }
        }

        public override string SettingsDefaultGroupName { get { return "Game Panels"; } }
        public override string SettingsDefaultDisplayName { get { return "General"; } }
    }
}
