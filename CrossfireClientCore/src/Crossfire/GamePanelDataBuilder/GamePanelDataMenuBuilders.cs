/*
 * Builders that turn game command groups into Windows Forms menus. Two abstract classes, one for a
 * menu strip and one for a context menu, hand out a new control for the whole group, for each
 * sub-group, for each command and for each custom entry. The concrete classes only choose the
 * groups to read: the menus or the actions from GameDataLoader.GameData.
 */
using CrossfireData;
using Common;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Crossfire.GamePanelDataBuilder
{
    /// <summary>
    /// Builds a menu strip from the menu groups.
    /// </summary>
    public class GamePanelDataMenuStripMenuBuilder : GamePanelDataMenuStripBuilder
    {
        protected override IEnumerable<GameCommandGroupBase> GameDataStore => GameDataLoader.GameData.Menus;
    }

    public abstract class GamePanelDataMenuStripBuilder : GamePanelDataBuilder<MenuStrip>
    {
        /// <summary>
        /// Returns a new MenuStrip on every call and never reads the group argument.
        /// </summary>
        protected override MenuStrip CreateControl(GameCommandGroupBase gameCommandGroupBase)
        {
            return new MenuStrip();
        }

        /// <summary>
        /// Groups, commands and custom entries all become a ToolStripMenuItem. The parent argument
        /// is not read.
        /// </summary>
        protected override ToolStripDropDownItem CreateGroupControl(GameCommandGroup commandGroup, Component parent)
        {
            return new ToolStripMenuItem();
        }

        protected override ToolStripItem CreateCommandControl(GameCommand command, Component parent)
        {
            return new ToolStripMenuItem();
        }

        protected override ToolStripItem CreateCustomControl(GameCommandCustom commandCustom, Component parent)
        {
            return new ToolStripMenuItem();
        }
    }

    /// <summary>
    /// Reads the same menu groups as GamePanelDataMenuStripMenuBuilder, but builds a context menu
    /// from them.
    /// </summary>
    public class GamePanelDataMenuBuilder : GamePanelDataContextMenuBuilder
    {
        protected override IEnumerable<GameCommandGroupBase> GameDataStore => GameDataLoader.GameData.Menus;
    }

    /// <summary>
    /// Builds a context menu from the action groups rather than the menus.
    /// </summary>
    public class GamePanelDataActionBuilder : GamePanelDataContextMenuBuilder
    {
        protected override IEnumerable<GameCommandGroupBase> GameDataStore => GameDataLoader.GameData.Actions;
    }

    public abstract class GamePanelDataContextMenuBuilder : GamePanelDataBuilder<ContextMenuStrip>
    {
        protected override ContextMenuStrip CreateControl(GameCommandGroupBase gameCommandGroupBase)
        {
            return new ContextMenuStrip();
        }

        protected override ToolStripDropDownItem CreateGroupControl(GameCommandGroup commandGroup, Component parent)
        {
            return new ToolStripMenuItem();
        }

        protected override ToolStripItem CreateCommandControl(GameCommand command, Component parent)
        {
            return new ToolStripMenuItem();
        }

        protected override ToolStripItem CreateCustomControl(GameCommandCustom commandCustom, Component parent)
        {
            return new ToolStripMenuItem();
        }
    }

}
