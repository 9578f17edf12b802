/*
 * Defines the container inventory panel, exported through MEF as a GamePanelBase. It starts
 * hidden, has no filter/sort toolbar and uses the find-toolbar settings page. During manual layout
 * it places itself beside the messages panel instead of opening on its own.
 */
using Common.Docking;
using Crossfire;
using Crossfire.Managers;
using Crossfire.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using WeifenLuo.WinFormsUI.Docking;
using System.Windows.Forms;

namespace Crossfire.GamePanels.InventoryPanel
{
    [Export(typeof(GamePanelBase))]
    public class GamePanelContainer : GamePanelInventoryBase
    {
        public GamePanelContainer() : base()
        {
            Name = "GamePanelContainer";

            InventoryType = InventoryTypes.Container;
            InitialState = InitialStates.Hidden;
            ShowToolbarFilterSort = false;
        }

        public override Image ToolMenuImage { get { return Resources.StorageContainer_16x; } }

        protected override ToolbarSettingsPage CustomToolbarSettingsPage
        {
            get { return new InventoryToolbarSettingsFindPage(); }
        }

        public override Int32 ManualLayoutPriority
        {
            get { return 1; }
        }

        /// <summary>
        /// Needs the GamePanelMessages panel to exist and already sit in a pane, and this panel's
        /// initial state to still be Hidden; otherwise it returns false. The panel is hidden first
        /// and then docked on the right half (0.5) of the messages pane, so it takes that spot
        /// without being shown.
        /// </summary>
        public override Boolean HandleManualLayout(List<GamePanelBase> gamePanels)
        {
            GamePanelBase gamePanelMessages = gamePanels.FirstOrDefault(x => x.Name == "GamePanelMessages");
            if (gamePanelMessages == null || gamePanelMessages.Pane == null) return false;
            if (InitialState != GamePanelBase.InitialStates.Hidden) return false;
            this.Hide();
            this.DockTo(DockPanel, gamePanelMessages.Pane, DockAlignment.Right, 0.5);
            return true;
        }
    }
}
