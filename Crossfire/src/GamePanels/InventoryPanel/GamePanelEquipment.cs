/*
 * Defines the equipment inventory panel, exported through MEF as a GamePanelBase. Its toolbar
 * buttons show icons only, and it has no filter/sort, find or take/drop buttons. It carries no
 * panel type flags and uses a plain toolbar settings page. During manual layout it splits off
 * below the character panel.
 */
using Crossfire;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Crossfire.Properties;

namespace Crossfire.GamePanels.InventoryPanel
{
    [Export(typeof(GamePanelBase))]
    public class GamePanelEquipment : GamePanelInventoryBase
    {
        public GamePanelEquipment() : base()
        {
            Name = "GamePanelEquipment";

            InventoryType = InventoryTypes.Equipment;
            ShowToolbarFilterSort = false;
            ShowToolbarToggleFind = false;
            ShowToolbarTakeDrop = false;
        }

        public override ToolStripItemDisplayStyle ToolBarDisplayStyle { get { return ToolStripItemDisplayStyle.Image; } }

        public override CrossfireClientCore.GamePanels.GamePanelTypeFlags GamePanelType { get { return CrossfireClientCore.GamePanels.GamePanelTypeFlags.None; } }

        protected override ToolbarSettingsPage CustomToolbarSettingsPage
        {
            get { return new ToolbarSettingsPage(); }
        }

        public override Int32 ManualLayoutPriority
        {
            get { return 2; }
        }

        /// <summary>
        /// Fails unless GamePanelCharacter is present and docked and this panel is meant to start
        /// visible. Show splits the character pane and gives this panel the bottom 0.2 of it. The
        /// character panel is then shown again when its dock state is visible, which brings it back
        /// forward after this panel was shown.
        /// </summary>
        public override Boolean HandleManualLayout(List<GamePanelBase> gamePanels)
        {
            GamePanelBase gamePanelCharacter = gamePanels.FirstOrDefault(x => x.Name == "GamePanelCharacter");
            if (gamePanelCharacter == null || gamePanelCharacter.Pane == null) return false;
            if (InitialState != GamePanelBase.InitialStates.Visible) return false;
            Show(gamePanelCharacter.Pane, DockAlignment.Bottom, 0.2);
            if (gamePanelCharacter.DockStateVisible) gamePanelCharacter.Show();
            return true;
        }
    }
}
