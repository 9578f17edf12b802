/*
 * Defines the main player inventory panel, exported through MEF as a GamePanelBase, which shows
 * the player's weight. It listens to each game instance's user commands from when the instance is
 * added until it is removed. While listening, it sets the repeat count of drop commands from
 * udNrof.
 */
using System;
using System.ComponentModel.Composition;
using Crossfire;
using Crossfire.Managers;

namespace Crossfire.GamePanels.InventoryPanel
{
    [Export(typeof(GamePanelBase))]
    public class GamePanelInventory : GamePanelInventoryBase
    {
        public GamePanelInventory() : base()
        {
            Name = "GamePanelInventory";

            InventoryType = InventoryTypes.Player;
            ShowPlayerWeight = true;

            GameInstanceChanged += new EventHandler<InstanceChangedEventArgs<GameInstance>>(GamePanel_GameInstanceChanged);
        }

        private void GamePanel_GameInstanceChanged(object sender, InstanceChangedEventArgs<GameInstance> e)
        {
            switch (e.Type)
            {
                case ChangeTypes.Adding:
                    e.Instance.UserCommandManager.OnUserCommand += new EventHandler<UserCommandEventArgs>(UserCommandManager_OnUserCommand);
                    break;

                case ChangeTypes.Removing:
                    e.Instance.UserCommandManager.OnUserCommand -= new EventHandler<UserCommandEventArgs>(UserCommandManager_OnUserCommand);
                    break;
            }
        }

        /// <summary>
        /// Both drop and dropall take the udNrof count, cast to Int32. Any other command passes
        /// through unchanged, so take is handled only by the ground panel's own handler.
        /// </summary>
        private void UserCommandManager_OnUserCommand(object sender, UserCommandEventArgs e)
        {
            switch (e.Command)
            {
                case "drop":
                case "dropall":
                    e.Repeat = (Int32)udNrof.Value;
                    break;
            }
        }
    }
}
