/*
 * Names list view groups from each item's Tag and leaves the naming to GroupTagNamer in a derived
 * class.
 */
using System.Windows.Forms;

namespace Common.WinForms.ListViewDisplayHelper
{
    public abstract class ListViewItemTagGrouper<T> : ListViewItemGrouper where T : class
    {
        protected abstract string GroupTagNamer(T obj);

        public ListViewItemTagGrouper(ListView listView) : base(listView)
        {
        }

        public ListViewItemTagGrouper(ListView listView, SortOrder sortOrder) : base(listView, sortOrder)
        {
        }

        protected override string GroupNamer(ListViewItem listViewItem)
        {
            // An item whose Tag is null or not a T gets an empty name, and GroupTagNamer is not
            // called.
            if (!(listViewItem.Tag is T item))
            {
                return string.Empty;
            }
            return GroupTagNamer(item);
        }
    }
}
