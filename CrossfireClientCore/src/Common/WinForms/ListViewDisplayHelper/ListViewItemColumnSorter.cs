using System.Windows.Forms;
using System.Collections.Generic;
using Common.Utility;

namespace Common.WinForms.ListViewDisplayHelper
{
    /// <summary>
    /// This class provides an ListViewItem sorter that sorts alphanumerically based on 
    /// a particular subitem column.
    /// </summary>
    /// <seealso cref="Common.WinForms.ListViewDisplayHelper.ListViewItemSorter" />
    public class ListViewItemColumnSorter : ListViewItemSorter
    {        
        private ItemComparer _itemComparer = new ItemComparer();

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewItemColumnSorter" /> class.
        /// </summary>
        /// <param name="listView">The listView field.</param>
        /// <param name="columnIndex">The subitem column index.</param>
        public ListViewItemColumnSorter(ListView listView, int columnIndex)
            : base(listView)
        {
            ColumnIndex = columnIndex;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewItemColumnSorter" /> class.
        /// </summary>
        /// <param name="listView">The listView field.</param>
        /// <param name="sortOrder">The sorting order.</param>
        /// <param name="columnIndex">The subitem column index.</param>
        public ListViewItemColumnSorter(ListView listView, SortOrder sortOrder, int columnIndex)
            : base(listView, sortOrder)
        {
            ColumnIndex = columnIndex;
        }

        /// <summary>
        /// Gets or sets the suebitem column index.
        /// </summary>
        /// <value>The subitem column index.</value>
        public int ColumnIndex
        {
            get
            {
                return _itemComparer.ColumnIndex;
            }
            set
            {
                _itemComparer.ColumnIndex = value;
            }
        }

        /// <summary>
        /// Gets the actual IComparer used to sort the items.
        /// </summary>
        /// <value>The IComparer used to sort the items.</value>
        protected override IComparer<ListViewItem> ItemSorter
        {
            get
            {
                return _itemComparer;
            }
        }

        /// <summary>
        /// File list view item comparer
        /// </summary>
        /// <seealso cref="System.Collections.Generic.IComparer{Common.WinForms.ListViewDisplayHelper.ListViewItem}" />
        private class ItemComparer : IComparer<ListViewItem>
        {
            /// <summary>
            /// Only the ordering of the two texts is taken from AlphanumericComparer; a subitem
            /// missing past the column index is passed on as null.
            /// </summary>
            AlphanumericComparer _comparer = new AlphanumericComparer();

            public int ColumnIndex
            {
                get;
                set;
            }

            public int Compare(ListViewItem x, ListViewItem y)
            {
                // ColumnIndex 0 is the item's own text, since SubItems[0] is the item itself in
                // WinForms.
                var xText = x.SubItems.Count > ColumnIndex ? x.SubItems[ColumnIndex].Text : null;
                var yText = y.SubItems.Count > ColumnIndex ? y.SubItems[ColumnIndex].Text : null;

                return _comparer.Compare(xText, yText);
            }
        }
      }
}
