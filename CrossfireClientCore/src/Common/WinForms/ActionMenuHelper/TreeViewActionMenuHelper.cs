/*
 * Binds the action menu to a TreeView, with the selected node as the selection. Any mouse press
 * selects the node under the pointer, or no node on empty space. Node click, node double click and
 * key presses then become shortcuts for PerformAction.
 */
using System.Windows.Forms;

namespace Common.WinForms.ActionMenuHelper
{
    public class TreeViewActionMenuHelper : ActionMenuHelper<TreeNode>
    {
        private TreeView _treeView;

        public TreeViewActionMenuHelper(TreeView treeView)
        {
            _treeView = treeView ?? throw new System.ArgumentNullException(nameof(treeView));
            treeView.MouseDown += TreeView_MouseDown;
            treeView.NodeMouseClick += TreeView_NodeMouseClick;
            treeView.NodeMouseDoubleClick += TreeView_NodeMouseDoubleClick;
            treeView.KeyDown += Control_KeyDown;
        }

        protected override bool IsItemSelected => _treeView.SelectedNode != null;

        protected override TreeNode SelectedItem => _treeView.SelectedNode;

        private void TreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // TreeNodeMouseClickEventArgs derives from MouseEventArgs, so the mouse overload
            // builds the shortcut.
            PerformAction(BuildShortcut(e, false));
        }

        private void TreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            PerformAction(BuildShortcut(e, true));
        }

        private void TreeView_MouseDown(object sender, MouseEventArgs e)
        {
            // Runs for every button and selects the node under the pointer, so the node click
            // handlers act on the node that was pressed. Off any node, HitTest gives null and
            // IsItemSelected turns false.
            _treeView.SelectedNode = _treeView.HitTest(e.Location).Node;
        }
    }
}
