/*
 * Keeps two general client preferences: whether commands from toolbar buttons and menus are echoed
 * as client messages, and whether items can be applied from an open container. Both start true,
 * and both setters hand their field to the inherited UpdateSetting.
 */
using CrossfireClientCore.GamePanels;
using System.Linq;
using System.ComponentModel;
using Common.WinForms;
using System.Drawing.Design;
using Common.Settings;

namespace Crossfire.GameSettings
{
    [DefaultProperty("EchoToolbarCommands")]
    public class GameSettingsGeneral : SettingsPage
    {
        public const string ID = "general";
        public override string SettingsDefaultGroupName { get => "Client Setup"; }
        public override string SettingsDefaultDisplayName { get => "General"; }

        private bool _EchoToolbarCommands = true;
        [DefaultValue(true)]
        [SortedCategory("Game Panels", 1)]
        [DisplayName("Echo Toolbar Commands")]
        [Description("Echo command messages from toolbar buttons and menus as a client message")]
        public bool EchoToolbarCommands
        {
            get { return _EchoToolbarCommands; }
            set { UpdateSetting(ref _EchoToolbarCommands, value); }
        }

        /// <summary>
        /// When false, the description promises a reminder to close the container before applying.
        /// This class only stores the choice and makes no such check itself.
        /// </summary>
        private bool _ApplyItemsInOpenContainer = true;
        [DefaultValue(true)]
        [SortedCategory("Gameplay Options", 2)]
        [DisplayName("Apply Items In Open Container")]
        [Description("Allows player to apply items directly from an open container (crossfire default). If disabled, a message will appear to remind theplayer to close the open container before applying.")]
        public bool ApplyItemsInOpenContainer
        {
            get { return this._ApplyItemsInOpenContainer; }
            set { UpdateSetting(ref _ApplyItemsInOpenContainer, value); }
        }
    }
}
