/*
 * Defines the ground inventory panel, exported through MEF as a GamePanelBase, which docks below
 * the player inventory during manual layout. It also hooks the user command manager of each game
 * instance as instances are added, and unhooks it as they are removed. While hooked, a take
 * command gets its repeat count from udNrof.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.Drawing;
using WeifenLuo.WinFormsUI.Docking;
using Crossfire;
using Crossfire.Properties;
using Crossfire.Managers;

namespace Crossfire.GamePanels.InventoryPanel
{
    [Export(typeof(GamePanelBase))]
    public class GamePanelGround : GamePanelInventoryBase
    {
        public GamePanelGround() : base()
        {
            Name = "GamePanelGround";

            InventoryType = InventoryTypes.Ground;
            ShowToolbarFilterSort = false;

            GameInstanceChanged += new EventHandler<InstanceChangedEventArgs<GameInstance>>(GamePanel_GameInstanceChanged);
        }

        public override Image ToolMenuImage { get { return Resources.Flower_16x; } }

        protected override ToolbarSettingsPage CustomToolbarSettingsPage
        {
            get { return new InventoryToolbarSettingsFindPage(); }
        }

        public override Int32 ManualLayoutPriority
        {
            get { return 1; }
        }

        /// <summary>
        /// Requires GamePanelInventory to be present and docked, and this panel to start visible.
        /// The ground panel takes the bottom 0.32 of the inventory pane. The inventory panel is
        /// then shown again if its dock state is visible.
        /// </summary>
        public override Boolean HandleManualLayout(List<GamePanelBase> gamePanels)
        {
            GamePanelBase gamePanelInventory = gamePanels.FirstOrDefault(x => x.Name == "GamePanelInventory");
            if (gamePanelInventory == null || gamePanelInventory.Pane == null) return false;
            if (InitialState != GamePanelBase.InitialStates.Visible) return false;
            Show(gamePanelInventory.Pane, DockAlignment.Bottom, 0.32);
            if (gamePanelInventory.DockStateVisible) gamePanelInventory.Show();
            return true;
        }

        /// <summary>
        /// Removing with a new delegate still detaches the earlier handler, because delegate
        /// equality compares target and method. Change types other than Adding and Removing are
        /// ignored.
        /// </summary>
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
        /// Only take is adjusted, and every other command keeps its own Repeat. For example, with
        /// udNrof at 5, a take command carries Repeat 5.
        /// </summary>
        private void UserCommandManager_OnUserCommand(object sender, UserCommandEventArgs e)
        {
            if (e.Command == "take")
            {
                e.Repeat = (Int32)udNrof.Value;
            }
        }
    }
}
