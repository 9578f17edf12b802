/*
 * Builds the WinForms tool bars from the toolbar command groups in the loaded game data. The
 * overrides supply the source groups and a factory for each kind of control. Each factory returns
 * a button when the parent is the top-level ToolStrip and a menu item otherwise, so entries nested
 * inside a drop-down render as menu items.
 */
using CrossfireData;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Crossfire.GamePanelDataBuilder
{
    public class GamePanelDataToolBarBuilder : GamePanelDataBuilder<ToolStrip>
    {
        protected override IEnumerable<GameCommandGroupBase> GameDataStore => GameDataLoader.GameData.Toolbars;

        protected override ToolStrip CreateControl(GameCommandGroupBase gameCommandGroupBase)
        {
            // The grip is hidden and padding kept at one pixel on every side.
            return new TheBlackRoom.WinForms.Controls.ExtendedToolStrip { GripStyle = ToolStripGripStyle.Hidden, Padding = new Padding(1, 1, 1, 1) };
        }

        protected override ToolStripItem CreateCommandControl(GameCommand command, Component parent)
        {
            if (parent is ToolStrip)
                return new ToolStripButton();
            else
                return new ToolStripMenuItem();
        }

        protected override ToolStripDropDownItem CreateGroupControl(GameCommandGroup commandGroup, Component parent)
        {
            // ToolStripMenuItem is also a ToolStripDropDownItem, so a nested group can still hold
            // its own child items.
            if (parent is ToolStrip)
                return new ToolStripDropDownButton();
            else
                return new ToolStripMenuItem();
        }

        protected override ToolStripItem CreateCustomControl(GameCommandCustom commandCustom, Component parent)
        {
            if (parent is ToolStrip)
                return new ToolStripButton();
            else
                return new ToolStripMenuItem();
        }
    }
}
