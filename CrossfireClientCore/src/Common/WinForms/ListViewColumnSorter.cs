/*
 * Sorts a ListView by the text of one column and re-sorts when a header is clicked. The
 * constructor subscribes to ColumnClick and installs itself as the list's item sorter. The click
 * handler updates SortColumn and Order and calls Sort. Sort then calls back into Compare, which
 * compares the two items' sub-item text with the alphanumeric comparer.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Common.WinForms
{
    public class ListViewColumnSorter : IComparer
    {
        private Common.Utility.AlphanumericComparer ObjectCompare = new Common.Utility.AlphanumericComparer();

        public ListViewColumnSorter(ListView listView)
        {
            listView.ColumnClick += ColumnClick;
            listView.ListViewItemSorter = this;
        }

        public int Compare(object x, object y)
        {
            int compareResult;
            ListViewItem listviewX;
            ListViewItem listviewY;

            listviewX = (ListViewItem)x;
            listviewY = (ListViewItem)y;

            // Each item needs a sub-item at SortColumn, because the index is used without a check.
            compareResult = ObjectCompare.Compare(listviewX.SubItems[SortColumn].Text, listviewY.SubItems[SortColumn].Text);

            if (Order == SortOrder.Ascending)
            {
                return compareResult;
            }
            else if (Order == SortOrder.Descending)
            {
                return (-compareResult);
            }
            else
            {
                // Order starts as None (SortOrder's zero value), so every pair compares equal
                // until a header is clicked or Order is set.
                return 0;
            }
        }

        public int SortColumn { get; set; }

        public SortOrder Order { get; set; }

        private void ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Example: while sorted ascending on column 0, clicking column 2 sorts column 2
            // ascending. Clicking it again gives descending, and a third click gives ascending
            // again.
            if (e.Column == SortColumn)
            {
                if (Order == SortOrder.Ascending)
                {
                    Order = SortOrder.Descending;
                }
                else
                {
                    Order = SortOrder.Ascending;
                }
            }
            else
            {
                SortColumn = e.Column;
                Order = SortOrder.Ascending;
            }

            (sender as ListView).Sort();
        }
    }
}
