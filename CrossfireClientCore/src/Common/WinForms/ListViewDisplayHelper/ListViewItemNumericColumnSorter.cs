using System.Windows.Forms;
using System.Collections.Generic;

namespace Common.WinForms.ListViewDisplayHelper
{
    /// <summary>
    /// This class provides an ListViewItem sorter that sorts numerically based on 
    /// a particular subitem column.
    /// </summary>
    /// <seealso cref="Common.WinForms.ListViewDisplayHelper.ListViewItemSorter" />
    public class ListViewItemNumericColumnSorter : ListViewItemSorter
    {        
        private ItemComparer _itemComparer = new ItemComparer();

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewItemNumericColumnSorter" /> class.
        /// </summary>
        /// <param name="listView">The listView field.</param>
        /// <param name="columnIndex">The subitem column index.</param>
        public ListViewItemNumericColumnSorter(ListView listView, int columnIndex)
            : base(listView)
        {
            ColumnIndex = columnIndex;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewItemNumericColumnSorter" /> class.
        /// </summary>
        /// <param name="listView">The listView field.</param>
        /// <param name="sortOrder">The sorting order.</param>
        /// <param name="columnIndex">The subitem column index.</param>
        public ListViewItemNumericColumnSorter(ListView listView, SortOrder sortOrder, int columnIndex)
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
            public int ColumnIndex
            {
                get;
                set;
            }

            public int Compare(ListViewItem x, ListViewItem y)
            {
                string xText = null;
                string yText = null;
                    
                if (x.SubItems.Count > ColumnIndex)
                    xText = x.SubItems[ColumnIndex].Text;
                if (y.SubItems.Count > ColumnIndex)
                    yText = y.SubItems[ColumnIndex].Text;

                decimal xOut = default(decimal), yOut = default(decimal);
                // Parses with the current culture, so "1,5" and "1.5" read differently on other
                // locales. A value with text around it, like "12 kg", fails and ranks as
                // unparsable.
                bool xParse = xText != null && decimal.TryParse(xText, out xOut);
                bool yParse = yText != null && decimal.TryParse(yText, out yOut);
                // Parsable values rank above unparsable ones, so with ascending order blanks and
                // text come first. Two unparsable values compare equal and keep no defined order.
                if (xParse & yParse)
                    return Comparer<decimal>.Default.Compare(xOut, yOut);

                if (xParse)
                    return 1;
                if (yParse)
                    return -1;

                return 0;
            }
        }
      }
}
