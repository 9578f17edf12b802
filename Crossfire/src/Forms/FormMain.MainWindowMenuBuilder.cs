using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Crossfire.GamePanelDataBuilder;
using Crossfire.GamePanels;
using WeifenLuo.WinFormsUI.Docking;

namespace Crossfire.Forms
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Used to pull in the needed GamePanels: its form (and settings)
        /// as a menu item when building the main menu
        /// </summary>
        private class MainWindowMenuBuilder : GamePanelDataMenuStripMenuBuilder
        {
            /// <summary>
            /// Under DockingSdi, panels whose ShowHint is Document get no "Display" toggle.
            /// </summary>
            private DocumentStyle _DocumentStyle;

            /// <summary>
            /// Any GamePanels that contain commands listed in a menu will be added here
            /// </summary>
            public List<GamePanelBase> GamePanels { get; } = new List<GamePanelBase>();

            /// <summary>
            /// The panels are copied into this builder's own list, so claiming one here never
            /// changes the form's _GamePanels.
            /// </summary>
            public MainWindowMenuBuilder(DocumentStyle documentStyle, IEnumerable<GamePanelBase> gamePanels)
            {
                _DocumentStyle = documentStyle;
                GamePanels.AddRange(gamePanels);
            }

            /// <summary>
            /// When the builder finds commands that are custom, we check to see that
            /// it is a gamepanel. If it is one that we do not know about (maybe
            /// a plugin we're not using) or is already in the menu, it is not added.
            /// </summary>
            /// <param name="commandCustom"></param>
            /// <param name="toolStripItem"></param>
            /// <param name="customTitle"></param>
            /// <param name="customToolTip"></param>
            /// <param name="customImage"></param>
            /// <returns></returns>
            protected override bool SetupCustomControl(CrossfireData.GameCommandCustom commandCustom,
                System.ComponentModel.Component parent, ToolStripItem toolStripItem,
                string customTitle, string customToolTip, System.Drawing.Image customImage)
            {
                //See if the GamePanel can be found (dynamically loaded) first
                var gamePanel = GamePanels.FirstOrDefault(x => x.Name == commandCustom.ID);
                // An unknown ID, or a panel already claimed by an earlier entry, makes the custom
                // control fail.
                if (gamePanel == null)
                    return false;

                //This game panel will no longer be shown on new the toolstrip, remove
                //it from the list so we don't find more custom commands
                GamePanels.Remove(gamePanel);

                //project its name/image if not set
                if (string.IsNullOrEmpty(customTitle))
                    customTitle = gamePanel.Text ?? string.Empty;
                // Missing titles and images are taken from the panel before the base setup applies
                // them.
                if (customImage == null)
                    customImage = gamePanel.ToolMenuImage;

                //Let the common setup pass the simple values setup: 
                //  menu/toolbar style, etc.
                if (!base.SetupCustomControl(commandCustom, parent, toolStripItem,
                        customTitle, customToolTip, customImage))
                    return false;

                return AddGamePanelMenuItem(toolStripItem, gamePanel);
            }

            /// <summary>
            /// Adds Open/Close menu items for the given gamePanel to the toolStripItem
            /// </summary>
            /// <param name="toolStripItem">
            /// The Menu item to associate the Open/Close menu items with.
            /// </param>
            /// <param name="gamePanel">
            /// The gamePanel to associate the Open/Close menu items with
            /// </param>
            /// <returns>
            ///  True if the gamepanel is attached to the menu item, false if the
            ///  game panel should not be attached to any menu
            /// </returns>
            public bool AddGamePanelMenuItem(ToolStripItem toolStripItem, GamePanelBase gamePanel)
            {
                if (gamePanel == null)
                    return false;

                // A plain item still counts as attached, but it cannot hold sub-items.
                if (!(toolStripItem is ToolStripDropDownItem dropDownItem))
                    return true;

                // when the gamepanel has a context menu, add it first
                var contextMenu = gamePanel.CreateContextMenu();
                // Without a context menu only the toggle is added.
                if (contextMenu != null)
                {
                    // ToArray copies the items first, because adding them to the drop-down takes them
                    // out of contextMenu.
                    dropDownItem.DropDownItems.AddRange(contextMenu.Items.OfType<ToolStripItem>().ToArray());
                }

                // never add toggle in document mode
                if ((_DocumentStyle == DocumentStyle.DockingSdi) && (gamePanel.ShowHint == DockState.Document))
                    return true;

                // add toggle as before
                var toolMenuItem = new ToolStripMenuItem()
                {
                    Checked = gamePanel.DockStateVisible,
                    Name = @"tsmToggle" + gamePanel.Name,
                    Text = @"Display " + gamePanel.Text + @" Panel",
                    Tag = gamePanel,
                    Image = gamePanel.ToolMenuImage
                };

                /* Insert the toggle first, with a separator after it when there are
                 * other items
                 */
                dropDownItem.DropDownItems.Insert(0, toolMenuItem);
                // The separator is added only when context items follow the toggle; 3 context
                // items give toggle, separator, then those 3.
                if (dropDownItem.DropDownItems.Count > 1)
                    dropDownItem.DropDownItems.Insert(1, new ToolStripSeparator());

                // Binding keeps the toggle's Checked state in step with the panel.
                gamePanel.AddBoundToolStripItem(toolMenuItem, true);

                return true;
            }
        }

        /// <summary>
        /// Used to pull in the needed GamePanels: its form (and settings) as a
        /// toolbar item when building the main toolbar
        /// </summary>
        private class MainWindowToolbarBuilder : GamePanelDataToolBarBuilder
        {
            /// <summary>
            /// Under DockingSdi, panels whose ShowHint is Document get no toolbar button.
            /// </summary>
            private DocumentStyle _DocumentStyle;

            /// <summary>
            /// Any GamePanels that contain commands listed in a toolbar will be added here
            /// </summary>
            public List<GamePanelBase> GamePanels { get; } = new List<GamePanelBase>();

            public MainWindowToolbarBuilder(DocumentStyle documentStyle, IEnumerable<GamePanelBase> gamePanels)
            {
                _DocumentStyle = documentStyle;
                GamePanels.AddRange(gamePanels);
            }

            /// <summary>
            /// When the builder finds commands that are custom, we check to see that
            /// it is a gamepanel. If it is one that we do not know about (maybe
            /// a plugin we're not using) or is already in the toolbar, it is not added.
            /// </summary>
            /// <param name="commandCustom"></param>
            /// <param name="toolStripItem"></param>
            /// <param name="customTitle"></param>
            /// <param name="customToolTip"></param>
            /// <param name="customImage"></param>
            /// <returns></returns>
            protected override bool SetupCustomControl(CrossfireData.GameCommandCustom commandCustom,
                System.ComponentModel.Component parent, ToolStripItem toolStripItem,
                string customTitle, string customToolTip, System.Drawing.Image customImage)
            {
                //See if the GamePanel can be found (dynamically loaded) first
                var gamePanel = GamePanels.FirstOrDefault(x => x.Name == commandCustom.ID);
                // An unknown ID, or a panel already claimed, makes the custom control fail.
                if (gamePanel == null)
                    return false;

                //This game panel will no longer be shown on new the toolstrip, remove
                //it from the list so we don't find more custom commands
                GamePanels.Remove(gamePanel);

                // never add toggle in document mode
                if ((_DocumentStyle == DocumentStyle.DockingSdi) && (gamePanel.ShowHint == DockState.Document))
                    return false;

                //project its name/image if not set
                if (string.IsNullOrEmpty(customTitle))
                    customTitle = gamePanel.Text ?? string.Empty;
                if (customImage == null)
                    customImage = gamePanel.ToolMenuImage;

                //Let the common setup pass the simple values setup: 
                //  menu/toolbar style, etc.
                if (!base.SetupCustomControl(commandCustom, parent, toolStripItem,
                        customTitle, customToolTip, customImage))
                    return false;

                // Repeats the document-mode check so direct callers from FormMain get the same
                // rule.
                return AddGamePanelToolbar(toolStripItem, gamePanel);
            }

            /// <summary>
            /// Add a toolToggle the the gamePanel using the the toolStripButton
            /// </summary>
            /// <param name="toolStripItem">
            /// The toolbar to attach the gamePanel to
            /// </param>
            /// <param name="gamePanel">
            /// The gamePanel to toggle with the given toolbar item
            /// </param>
            public bool AddGamePanelToolbar(ToolStripItem toolStripItem, GamePanelBase gamePanel)
            {
                if (gamePanel == null)
                    return false;

                // never add toggle in document mode
                if ((_DocumentStyle == DocumentStyle.DockingSdi) && (gamePanel.ShowHint == DockState.Document))
                    return false;

                //The game panel can set the display style, but not override the default
                //style with None
                if (gamePanel.ToolBarDisplayStyle != ToolStripItemDisplayStyle.None)
                    toolStripItem.DisplayStyle = gamePanel.ToolBarDisplayStyle;

                // Binding keeps the button's Checked state in step with the panel.
                gamePanel.AddBoundToolStripItem(toolStripItem, true);

                return true;
            }
        }
    }
}
