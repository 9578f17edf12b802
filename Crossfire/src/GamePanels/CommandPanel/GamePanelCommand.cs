/*
 * Shows the game's single-word commands as an owner-drawn tree and lets the user send one, send
 * its help request, read its description or drag its text elsewhere. When a game instance is
 * added, one node is built per command, with the command object kept in the node's Tag. The action
 * helper created in the constructor attaches menu actions and shortcuts to the tree. DrawNode
 * paints each node as a title line over its tooltip text. The theme properties add the tree and
 * the action menu to the base lists so they take the theme colours and font.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Drawing.Text;
using WeifenLuo.WinFormsUI.Docking;

using TheBlackRoom.System.Extensions;

using CrossfireCore;
using CrossfireClientCore.GamePanels;

using Common.Drawing;
using Common.WinForms;
using Common.WinForms.ActionMenuHelper;

using Crossfire.Properties;
using Crossfire.Utility.Forms;
using Crossfire.GameSettings;

using CrossfireData;

using CrossfireCore.ServerConfig;
using CrossfireCore.ServerConfig.NewClient;

namespace Crossfire.GamePanels.CommandPanel
{
    [Export(typeof(GamePanelBase))]
    public partial class GamePanelCommand : GamePanelBase
    {
        public GamePanelCommand()
        {
            // Must run first, because it creates tvCommands, which the action helper below is
            // built on.
            this.InitializeComponent();

            this.GameInstanceChanged += this.GamePanel_GameInstanceChanged;

            _treeViewActionHelper = new TreeViewActionMenuHelper(this.tvCommands);

            // Needs the helper to exist, so it has to follow its construction.
            this.SetupActions();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Guards against a resize arriving before InitializeComponent has created the tree.
            if (this.tvCommands == null)
            {
                return;
            }

            // Nodes are owner-drawn, with ellipsis trimming that depends on width, so every row is
            // repainted when the size changes.
            this.tvCommands.Invalidate();
        }

        private void SetupActions()
        {
            // Echoes the command into the client message log with a "# " prefix, then sends it.
            // Enter and mouse double-click both trigger it.
            _treeViewActionHelper.AddAction<GameCommand>("Send Command", null,
                (command) =>
                {
                    base.gameInstance.MessageManager.AddClientMessage("# " + command.CommandString, MsgSubTypeClient.Notice);

                    base.gameInstance.UserCommandManager.SendUserCommand(command.CommandString, 0);
                }, ActionShortcuts.Enter | ActionShortcuts.FlagMouseDoubleClick, "Tag");

            // Same as the send action, but both the echo and the sent text are "help " plus the
            // command. For example, "who" becomes "help who".
            _treeViewActionHelper.AddAction<GameCommand>("Send Help Command", null,
                (command) =>
                {
                    base.gameInstance.MessageManager.AddClientMessage("# help " + command.CommandString, MsgSubTypeClient.Notice);

                    base.gameInstance.UserCommandManager.SendUserCommand("help " + command.CommandString, 0);
                }, ActionShortcuts.Enter | ActionShortcuts.FlagMouseDoubleClick, "Tag");

            // Reads the tree's selected node rather than the node passed to the handler. The
            // tooltip text is the message body and the node text is the caption. Bound to the D
            // key.
            _treeViewActionHelper.AddAction("Show Description", null,
                (node) =>
                {
                    FormFormattedMessageBox.Show(this, this.tvCommands.SelectedNode.ToolTipText, this.tvCommands.SelectedNode.Text);
                }, ActionShortcuts.D);
        }

        public override System.Drawing.Image ToolMenuImage
        {
            get
            {
                return Resources.GlobalOffset_16x;
            }
        }

        public override ToolStripItemDisplayStyle ToolBarDisplayStyle
        {
            get
            {
                return ToolStripItemDisplayStyle.ImageAndText;
            }
        }

        public override GamePanelTypeFlags GamePanelType
        {
            get
            {
                return GamePanelTypeFlags.None;
            }
        }

        protected override IEnumerable<Control> ApplyThemeBackgroundColour
        {
            get
            {
                return base.ApplyThemeBackgroundColour.Concat(this.tvCommands);
            }
        }

        protected override IEnumerable<Control> ApplyThemeForegroundColour
        {
            get
            {
                return base.ApplyThemeForegroundColour.Concat(this.tvCommands);
            }
        }

        protected override IEnumerable<Control> ApplyThemeFont
        {
            get
            {
                return base.ApplyThemeFont.Concat(this.tvCommands);
            }
        }

        protected override IEnumerable<ToolStrip> ApplyThemeToolStrip
        {
            get
            {
                // The action helper's menu is themed like the panel's other tool strips.
                return base.ApplyThemeToolStrip.Concat(_treeViewActionHelper.ActionMenu);
            }
        }

        private void GamePanel_GameInstanceChanged(object sender, InstanceChangedEventArgs<GameInstance> e)
        {
            // Only Adding a game instance fills the tree; Removing leaves the nodes as they are.
            if (e.Type != ChangeTypes.Adding)
            {
                return;
            }

            // Only single-word commands are listed; any command whose string contains a space is
            // skipped. Nodes are appended, not cleared first, so each Adding event adds the full
            // list again.
            foreach (var gc in GameDataLoader.GameData.Commands.Where(x => !x.CommandString.Contains(' ')).OrderBy(x => x.CommandString).ToList())
            {
                // A command "who" with title T appears as "\"who\" - T". Tag keeps the command
                // itself for the send actions and for dragging.
                var node = this.tvCommands.Nodes.Add($"\"{gc.CommandString}\" - {gc.ParameteredTitle}");
                
                node.ToolTipText = gc.ParameteredToolTip;

                node.Tag = gc;
            }

            this.tvCommands.ExpandAll();
        }

        private void tvCommands_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            var tv = sender as TreeView;
            var rc = e.Bounds;

            // The background is painted before the text, so the text is not overdrawn.
            GameSettingsThemeWindowHelper.DrawThemedBackground(base.gsThemeWindow, tv, e);

            // Nodes are indented by level. Every node here is added at the root, so its level is 0
            // and nothing is shrunk.
            rc.Shrink(e.Node.Level * tv.Indent, 0, 0, 0);

            var clr = GameSettingsThemeWindowHelper.GetThemedForegroundColour(base.gsThemeWindow, tv, e);

            Rectangle rcTitle;
            Rectangle rcToolTip = Rectangle.Empty;

            // The top 40 percent of the row holds the title and the rest goes to rcToolTip. With
            // ItemHeight 40, the title gets roughly 16 pixels.
            rcTitle = rc.SliceTopPercent(0.4f, ref rcToolTip);

            using (var sf = new StringFormat
            {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Center,
                FormatFlags = StringFormatFlags.NoClip,
                Trimming = StringTrimming.EllipsisCharacter,
                HotkeyPrefix = HotkeyPrefix.None
            })
            {
                e.DrawString(e.Node.Text, rcTitle, null, clr, sf);

                // The second line is drawn only when space is left for it, using the theme's
                // secondary font and colour.
                if (!rcToolTip.IsEmpty)
                {
                    e.DrawString(e.Node.ToolTipText, rcToolTip, base.gsThemeWindow.SecondaryFont, base.gsThemeWindow.SecondaryForegroundColour, sf);
                }
            }
        }

        private void tvCommands_ItemDrag(object sender, ItemDragEventArgs e)
        {
            var node = e.Item as TreeNode;

            // Ignores drags of anything that is not a node, or of a node whose Tag is not a
            // command.
            if (node == null)
            {
                return;
            }

            var gc = node.Tag as GameCommand;

            if (gc == null)
            {
                return;
            }

            // Only the command string is dragged, offered as a link effect, so a drop target
            // receives plain text.
            this.tvCommands.DoDragDrop(gc.CommandString, DragDropEffects.Link);
        }
    }
}
