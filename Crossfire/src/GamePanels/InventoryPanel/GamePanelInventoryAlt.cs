/*
 * Defines a second player inventory panel, exported through MEF, titled "Inventory (Alt)". It
 * starts hidden, shows player weight, has no take/drop buttons and uses the None toolbar display
 * style. During manual layout it parks beside the main inventory panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Crossfire;
using Crossfire.Properties;
using Common.Docking;

namespace Crossfire.GamePanels.InventoryPanel
{
    [Export(typeof(GamePanelBase))]
    public class GamePanelInventoryAlt : GamePanelInventoryBase
    {
        public GamePanelInventoryAlt() : base()
        {
            Name = "GamePanelInventoryAlt";

            InventoryType = InventoryTypes.Player;
            InitialState = InitialStates.Hidden;
            Text = "Inventory (Alt)";
            ShowPlayerWeight = true;
            ShowToolbarTakeDrop = false;
        }

        public override ToolStripItemDisplayStyle ToolBarDisplayStyle { get { return ToolStripItemDisplayStyle.None; } }

        /// <summary>
        /// Marked Secondary, unlike the other panels.
        /// </summary>
        public override CrossfireClientCore.GamePanels.GamePanelTypeFlags GamePanelType { get { return CrossfireClientCore.GamePanels.GamePanelTypeFlags.Secondary; } }

        public override Int32 ManualLayoutPriority
        {
            get { return 2; }
        }

        /// <summary>
        /// Gives up unless GamePanelInventory is present and docked and this panel is still meant
        /// to start hidden. It is hidden before being docked on the right half (0.5) of the
        /// inventory pane, the same placement the container panel uses beside the messages pane.
        /// </summary>
        public override Boolean HandleManualLayout(List<GamePanelBase> gamePanels)
        {
            GamePanelBase gamePanelInventory = gamePanels.FirstOrDefault(x => x.Name == "GamePanelInventory");
            if (gamePanelInventory == null || gamePanelInventory.Pane == null) return false;
            if (InitialState != GamePanelBase.InitialStates.Hidden) return false;
            Hide();
            this.DockTo(DockPanel, gamePanelInventory.Pane, DockAlignment.Right, 0.5);
            return true;
        }
    }
}
