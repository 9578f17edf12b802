/*
 * ListView helpers. GroupByColumn rebuilds the groups from one column's text, optionally ordered.
 * AutoResizeLastColumn and AutoResizeAllColumns fit column widths to the client area. A null view,
 * no columns or a bad column index makes a method return early without changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Common.WinForms
{
    public static class ListViewExtensions
    {
        public static void GroupByColumn(this ListView listView, int columnIndex, SortOrder sortOrder, IComparer<string> comparer = null, string groupNameFormat = @"{0}")
        {
            if (listView == null)
            {
                return;
            }

            if (columnIndex < 0 || columnIndex >= listView.Columns.Count)
            {
                return;
            }

            listView.BeginUpdate();

            listView.Groups.Clear();

            var items = listView.Items.OfType<ListViewItem>().AsEnumerable();

            IEnumerable<IGrouping<string, ListViewItem>> groups;
            // Items with fewer sub-items than columnIndex + 1 fall into the group whose key is the
            // empty string.
            Func<ListViewItem, string> keySelector = x => columnIndex < x.SubItems.Count ? x.SubItems[columnIndex].Text : string.Empty;

            switch (sortOrder)
            {
                case SortOrder.Ascending:
                    // A null comparer makes OrderBy use the default string comparer. GroupBy keeps
                    // keys in first-seen order, so the groups come out sorted. GroupBy matches
                    // keys with default string equality, so keys the comparer treats as equal but
                    // spelled differently still form separate groups.
                    groups = items.OrderBy(keySelector, comparer).GroupBy(keySelector);
                    break;

                case SortOrder.Descending:
                    groups = items.OrderByDescending(keySelector, comparer).GroupBy(keySelector);
                    break;

                default:
                    // With no sort order, groups follow the order in which each key first appears
                    // in Items.
                    groups = items.GroupBy(keySelector);
                    break;
            }

            int k = 0;
            foreach (var group in groups)
            {
                // The format arguments are the key, the item count and the zero-based group index.
                // For example, "{0} ({1})" with key "Red" holding 3 items gives "Red (3)".
                var groupName = string.Format(groupNameFormat, group.Key, group.Count(), k);
                var listViewGroup = listView.Groups.Add($"{k++}", groupName);
                foreach (var item in group)
                {
                    item.Group = listViewGroup;
                }
            }

            listView.EndUpdate();
        }

        public static void AutoResizeLastColumn(this ListView listView)
        {
            if (listView == null)
            {
                return;
            }

            if (listView.Columns.Count == 0)
            {
                return;
            }

            int width = 0;
            for (int i = 0; (i < listView.Columns.Count - 1); i++)
            {
                width += listView.Columns[i].Width;
            }

            // Example: a client width of 400, a scrollbar of 17 and other columns of 100 and 150
            // give 133. The scrollbar width is reserved whether or not a scrollbar is showing.
            int lastWidth = listView.ClientSize.Width - SystemInformation.VerticalScrollBarWidth - width;

            if (lastWidth < 30)
            {
                lastWidth = 30;
            }

            listView.Columns[listView.Columns.Count - 1].Width = lastWidth;
        }

        public static void AutoResizeAllColumns(this ListView listView)
        {
            if (listView == null)
            {
                return;
            }

            if (listView.Columns.Count == 0)
            {
                return;
            }

            // Integer division: (400 - 17) / 4 gives 95 per column and leaves 3 pixels unused. No
            // width goes below 30.
            int width = (listView.ClientSize.Width - SystemInformation.VerticalScrollBarWidth) / listView.Columns.Count;
            if (width < 30)
            {
                width = 30;
            }

            listView.BeginUpdate();
            for (int i = 0; (i < listView.Columns.Count); i++)
            {
                listView.Columns[i].Width = width;
            }
            listView.EndUpdate();
        }
    }
}
