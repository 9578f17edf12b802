/*
 * Holds six on/off switches, one per game panel category, and answers whether a panel with a given
 * set of GamePanelTypeFlags may be shown. Each property setter passes its backing field by
 * reference to the inherited UpdateSetting instead of assigning it, and HasEnabledFlag reads the
 * values back through the public getters. A panel is allowed only when every category bit it
 * carries has its switch on, so turning on one category never unlocks a panel that also carries a
 * category that is off.
 */
using CrossfireClientCore.GamePanels;
using System;
using System.ComponentModel;
using Common.WinForms;
using System.Drawing.Design;
using Common.Settings;

namespace Crossfire.GameSettings
{
    [DefaultProperty("DungeonMasterPanels")]
    public class GameSettingsAdvancedGamePanelConfig : SettingsPage
    {
        /// <summary>
        /// Constant key for this page, kept apart from the group and display names below, so the
        /// text shown to users can change without changing this key.
        /// </summary>
        public const string ID = "advancedgamepanelconfig";
        public override string SettingsDefaultGroupName { get => "Advanced Client Options"; }
        public override string SettingsDefaultDisplayName { get => "Game Panels"; }

        private bool _DungeonMasterPanels;
        [DefaultValue(false)]
        [SortedCategory("Game Panel Types", 0)]
        [DisplayName("Dungeon Master Panels")]
        [Description("Enable or disable Game Panels specifically designed for dungeon masters and admins. Requires restart to take effect.")]
        public bool DungeonMasterPanels
        {
            get { return _DungeonMasterPanels; }
            set { UpdateSetting(ref _DungeonMasterPanels, value); }
        }

        private bool _SecondaryPanels;
        [DefaultValue(false)]
        [SortedCategory("Game Panel Types", 0)]
        [DisplayName("Secondary Panels")]
        [Description("Enable or disable secondary versions of existing Game Panels, that allow for an additional view with a different display or filtering.")]
        public bool SecondaryPanels
        {
            get { return _SecondaryPanels; }
            set { UpdateSetting(ref _SecondaryPanels, value); }
        }

        /// <summary>
        /// The only category that starts enabled. The initializer true must stay equal to
        /// DefaultValue(true) below, because tools that read DefaultValue, such as a property
        /// grid's reset, use the attribute and not the field.
        /// </summary>
        private bool _ExternalPanels = true;
        [DefaultValue(true)]
        [SortedCategory("Game Panel Types", 0)]
        [DisplayName("External Panels")]
        [Description("Enable or disable Game Panels that add functionality to the client but are not part of the crossfire game. Requires restart to take effect.")]
        public bool ExternalPanels
        {
            get { return _ExternalPanels; }
            set { UpdateSetting(ref _ExternalPanels, value); }
        }

        private bool _ExperimentalPanels;
        [DefaultValue(false)]
        [SortedCategory("Game Panel Types", 0)]
        [DisplayName("Experimental Panels")]
        [Description("Enable or disable Game Panels that are experimental or not complete. Requires restart to take effect.")]
        public bool ExperimentalPanels
        {
            get { return _ExperimentalPanels; }
            set { UpdateSetting(ref _ExperimentalPanels, value); }
        }

        private bool _DebugPanels;
        [DefaultValue(false)]
        [SortedCategory("Game Panel Types", 0)]
        [DisplayName("Debug Panels")]
        [Description("Enable or disable Game Panels specifically designed for development and debugging. Requires restart to take effect.")]
        public bool DebugPanels
        {
            get { return _DebugPanels; }
            set { UpdateSetting(ref _DebugPanels, value); }
        }

        private bool _ObsoletePanels;
        [DefaultValue(false)]
        [SortedCategory("Game Panel Types", 0)]
        [DisplayName("Obsolete Panels")]
        [Description("Enable or disable Game Panels that are no longer needed, used or maintained. Requires restart to take effect.")]
        public bool ObsoletePanels
        {
            get { return _ObsoletePanels; }
            set { UpdateSetting(ref _ObsoletePanels, value); }
        }

        /// <summary>
        /// Tests the six categories in turn and returns false at the first one whose bits are
        /// present in flags while its switch is off. Getting past all six returns true, so a value
        /// that matches none of the checks is allowed. For example, External | Debug with the
        /// defaults passes the External test (on) and stops at Debug (off), giving false.
        /// </summary>
        public bool HasEnabledFlag(GamePanelTypeFlags flags)
        {
            // HasFlag is true only when every bit of the named category is set in flags, so a
            // panel tagged with several categories is tested against each of them.
            if (flags.HasFlag(GamePanelTypeFlags.DungeonMaster) && !DungeonMasterPanels)
                return false;
            if (flags.HasFlag(GamePanelTypeFlags.Secondary) && !SecondaryPanels)
                return false;
            if (flags.HasFlag(GamePanelTypeFlags.External) && !ExternalPanels)
                return false;
            if (flags.HasFlag(GamePanelTypeFlags.Experimental) && !ExperimentalPanels)
                return false;
            if (flags.HasFlag(GamePanelTypeFlags.Debug) && !DebugPanels)
                return false;
            if (flags.HasFlag(GamePanelTypeFlags.Obsolete) && !ObsoletePanels)
                return false;
            return true;
        }
    }
}
