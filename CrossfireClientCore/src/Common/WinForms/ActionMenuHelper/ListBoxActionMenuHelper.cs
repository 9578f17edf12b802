/*
 * Binds the action menu to a ListBox, treating exactly one selected entry as the selection and
 * casting it to T. Mouse down, double click and key down each become a shortcut for PerformAction.
 * A press with any button other than the left first moves the selection to the entry under the
 * pointer.
 */
using System.Windows.Forms;

namespace Common.WinForms.ActionMenuHelper
{
    public class ListBoxActionMenuHelper<T> : ActionMenuHelper<T> where T : class
    {
        private ListBox _listBox;

        public ListBoxActionMenuHelper(ListBox listBox)
        {
            _listBox = listBox ?? throw new System.ArgumentNullException(nameof(listBox));
            listBox.MouseDoubleClick += ListBox_MouseDoubleClick;
            listBox.MouseDown += ListBox_MouseDown;
            listBox.KeyDown += Control_KeyDown;
        }

        protected override bool IsItemSelected => _listBox.SelectedItems.Count == 1;

        /// <summary>
        /// Yields null when the entry is not a T.
        /// </summary>
        protected override T SelectedItem => _listBox.SelectedItems[0] as T;
        
        private void ListBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            PerformAction(BuildShortcut(e, true));
        }

        private void ListBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                // A result of -1 from IndexFromPoint clears the selection. A right click on empty
                // space therefore deselects and stops before any menu opens.
                _listBox.SelectedIndex = _listBox.IndexFromPoint(e.Location);
                if (_listBox.SelectedIndex == -1)
                {
                    return;
                }
            }
            PerformAction(BuildShortcut(e, false));
        }
    }

    /// <summary>
    /// Non-generic form that passes entries to actions as object.
    /// </summary>
    public class ListBoxActionMenuHelper : ListBoxActionMenuHelper<object>
    {
        public ListBoxActionMenuHelper(ListBox listBox) : base(listBox)
        {
        }
    }
}
