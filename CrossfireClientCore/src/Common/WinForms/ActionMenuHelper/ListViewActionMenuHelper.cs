/*
 * Binds the action menu to a ListView and passes the single selected ListViewItem to actions.
 * Mouse and key events become shortcuts for PerformAction. A press with any button other than the
 * left first selects the item under the pointer, or clears the selection and stops when there is
 * no item there.
 */
using System.Windows.Forms;

namespace Common.WinForms.ActionMenuHelper
{
    public class ListViewActionMenuHelper : ActionMenuHelper<ListViewItem>
    {
        private ListView _listView;

        public ListViewActionMenuHelper(ListView listView)
        {
            _listView = listView ?? throw new System.ArgumentNullException(nameof(listView));
            listView.MouseDoubleClick += ListView_MouseDoubleClick;
            listView.MouseDown += ListView_MouseDown;
            listView.KeyDown += Control_KeyDown;
        }

        /// <summary>
        /// Two or more selected items count as no selection, so the menu stays closed.
        /// </summary>
        protected override bool IsItemSelected => _listView.SelectedItems.Count == 1;

        protected override ListViewItem SelectedItem => _listView.SelectedItems[0];

        private void ListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            PerformAction(BuildShortcut(e, true));
        }

        private void ListView_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                if (!(sender is ListView listView))
                {
                    return;
                }
                var info = listView.HitTest(e.Location);
                if (info.Item != null)
                {
                    // Selects the hit item so the menu or action that follows acts on it.
                    info.Item.Selected = true;
                }
                else
                {
                    listView.SelectedIndices.Clear();
                    return;
                }
            }
            PerformAction(BuildShortcut(e, false));
        }
    }
}
