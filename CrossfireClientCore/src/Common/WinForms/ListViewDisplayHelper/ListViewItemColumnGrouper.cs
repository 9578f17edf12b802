/*
 * Names each item's group after the text in one column of that item, optionally prefixed with the
 * column's header text. Derived classes change how that text becomes a name by overriding
 * GroupColumnNamer.
 */
using System.Windows.Forms;

namespace Common.WinForms.ListViewDisplayHelper
{
    public class ListViewItemColumnGrouper : ListViewItemGrouper
    {
        public bool PrependColumnHeader { get; set; } = true;

        public ListViewItemColumnGrouper(ListView listView, int columnIndex) : base(listView)
        {
            ColumnIndex = columnIndex;
        }

        public ListViewItemColumnGrouper(ListView listView, SortOrder sortOrder, int columnIndex) : base(listView, sortOrder)
        {
            ColumnIndex = columnIndex;
        }

        public int ColumnIndex { get; set; }

        protected override string GroupNamer(ListViewItem listViewItem)
        {
            // A column index the item has no subitem for gives an empty name.
            if (ColumnIndex < 0 || ColumnIndex >= listViewItem.SubItems.Count)
            {
                return string.Empty;
            }
            string subItemText = listViewItem.SubItems[ColumnIndex].Text;

            string result = GroupColumnNamer(subItemText);
            if (string.IsNullOrEmpty(result))
            {
                return string.Empty;
            }
            if (PrependColumnHeader)
            {
                // Example: a header of "Type" and a name of "Food" give "Type: Food". If there is
                // no header at that index, the bare name is used.
                if (ColumnIndex < listViewItem.ListView.Columns.Count)
                {
                    return string.Format("{0}: {1}", listViewItem.ListView.Columns[ColumnIndex].Text, result);
                }
            }

            return result;
        }

        /// <summary>
        /// Whitespace-only text becomes empty, and each doubled ampersand is collapsed to one.
        /// </summary>
        protected virtual string GroupColumnNamer(string subItemText)
        {
            if (string.IsNullOrWhiteSpace(subItemText))
            {
                subItemText = string.Empty;
            }
            return subItemText.Replace("&&", "&");
        }
    }
}
