/*
 * Adds a display-style option for the Quest toolbar to the toolbar settings, placed in the base
 * class's game panel category and defaulting to Both.
 */
using Common.WinForms;
using System.ComponentModel;

namespace Crossfire.GamePanels.QuestPanel
{
    public class QuestToolbarSettingsPage : ToolbarSettingsPage
    {
        // --------------------------------------------------------------------
        #region Public Properties

        [TypeConverter(typeof(EnumDescriptionConverter))]
        [DefaultValue(ToolbarDisplayStyles.Both)]
        [SortedCategory(CategoryGamePanelName, CategoryGamePanel)]
        [DisplayName("Quest Toolbar")]
        [Description("Display style of Quest toolbar buttons")]
        public ToolbarDisplayStyles QuestToolbar
        {
            get => _QuestToolbar;
            set => UpdateSetting(ref _QuestToolbar, value);
        }
        /// <summary>
        /// This initializer matches the DefaultValue attribute, so resetting the property in a grid
        /// restores this same value.
        /// </summary>
        private ToolbarDisplayStyles _QuestToolbar = ToolbarDisplayStyles.Both;

        #endregion

    }
}
