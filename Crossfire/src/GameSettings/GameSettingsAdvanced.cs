/*
 * Declares a settings page under "Advanced Client Options", shown as "Plugins", holding one
 * integer setting for the minimum priority of GamePanels, which needs a restart to take effect.
 */
using Common.Settings;
using System.ComponentModel;

namespace Crossfire.GameSettings
{
    [DefaultProperty(nameof(GameSettingsAdvanced))]
    public class GameSettingsAdvanced : Common.Settings.SettingsPage
        #region #### Constant ####
    {
        public const string ID = "advanced";

        #endregion

        #region #### Settings ID #### 

        public override string SettingsDefaultGroupName => "Advanced Client Options";

        public override string SettingsDefaultDisplayName => "Plugins";

        #endregion

        #region #### Plugin Settings ####

        int _MinimumLoadPriority;
        /// <summary>
        /// The field's language default of 0 matches this declared default.
        /// </summary>
        [DefaultValue(0)]
        [SortedCategory("Plugins", 9)]
        [DisplayName("Minimum Load Priority")]
        [Description("Minimum priority of GamePanels. Requires restart to take effect.")]
        public int MinimumLoadPriority
        {
            get => _MinimumLoadPriority;
            // The backing field is passed by ref so the base page's UpdateSetting can assign it.
            set => UpdateSetting(ref _MinimumLoadPriority, value);
        }

        #endregion
    }
}
