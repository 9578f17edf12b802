/*
 * Holds the quest panel's display size as one settings page, filed under the "Quest Panel" group
 * as its "General" entry. Attributes on the property control how a property grid shows it, and
 * changes go through the base class's UpdateSetting.
 */
using Common.Settings;
using Common.WinForms;
using System.ComponentModel;

namespace Crossfire.GamePanels.QuestPanel
{
    /// <summary>
    /// Makes a property grid select DisplaySize first when this page opens.
    /// </summary>
    [DefaultProperty("DisplaySize")]
    public class GameSettingsQuestDisplay : SettingsPage
    {
        // --------------------------------------------------------------------
        #region Public SettingsPage Overrides

        public override string SettingsDefaultGroupName => "Quest Panel";
        public override string SettingsDefaultDisplayName => "General";

        #endregion

        // --------------------------------------------------------------------
        #region Public Properties

        [TypeConverter(typeof(EnumDescriptionConverter))]
        [DefaultValue(GameSettings.RowDisplayHeights._32)]
        [SortedCategory("Display", 1)]
        [DisplayName("Display Size")]
        public GameSettings.RowDisplayHeights DisplaySize
        {
            get => _DisplaySize;
            // Passes the backing field by reference so that UpdateSetting can assign the new value
            // itself.
            set => UpdateSetting(ref _DisplaySize, value);
        }
        /// <summary>
        /// This initializer matches the DefaultValue attribute, so a fresh page counts as
        /// unmodified in the grid.
        /// </summary>
        private GameSettings.RowDisplayHeights _DisplaySize = GameSettings.RowDisplayHeights._32;

        #endregion

    }
}
