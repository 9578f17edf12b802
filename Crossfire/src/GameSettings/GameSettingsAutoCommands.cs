/*
 * Stores two command lists that the client runs on game events, one after a player is chosen and
 * one when the server sends a new map. Each list is kept as a single string with commands
 * separated by semicolons. The Editor attribute attaches SemicolonDelimitedStringEditor for
 * editing, and this class does no splitting of its own.
 */
using CrossfireClientCore.GamePanels;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using Common.Settings;
using Common.WinForms;
using Common.WinForms.Editors;

namespace Crossfire.GameSettings
{
    [DefaultProperty("OnChoosePlayer")]
    public class GameSettingsAutoCommands : SettingsPage
    {
        public const string ID = "autocommands";
        public override string SettingsDefaultGroupName { get { return "Advanced Client Options"; } }
        public override string SettingsDefaultDisplayName { get { return "Auto-Commands"; } }

        /// <summary>
        /// Starts as an empty string, matching DefaultValue(""), so the getter returns an empty
        /// string rather than null until something assigns a value.
        /// </summary>
        private string _OnChoosePlayer = "";
        /// <summary>
        /// A list of commands to run when a new player logs in
        /// </summary>
        /// <seealso cref="Crossfire.GameInstance"/>
        [DefaultValue("")]
        [SortedCategory("Events", 2)]
        [DisplayName("On Choose Player")]
        [Description("List of commands to run after choosing a player. Use ; to delimit commands.")]
        [Editor(typeof(SemicolonDelimitedStringEditor), typeof(UITypeEditor))]
        public string OnChoosePlayer
        {
            get { return _OnChoosePlayer; }
            set { UpdateSetting(ref _OnChoosePlayer, value); }
        }

        private string _OnNewMap = "";
        /// <summary>
        /// A list of commands to run when the server sends a new map
        /// </summary>
        /// <seealso cref="Crossfire.GameInstance"/>
        [DefaultValue("")]
        [SortedCategory("Events", 2)]
        [DisplayName("On New Map")]
        [Description("List of commands to run when the server sends a new map. Use ; to delimit commands.")]
        [Editor(typeof(SemicolonDelimitedStringEditor), typeof(UITypeEditor))]
        public string OnNewMap
        {
            get { return _OnNewMap; }
            set { UpdateSetting(ref _OnNewMap, value); }
        }
    }
}
