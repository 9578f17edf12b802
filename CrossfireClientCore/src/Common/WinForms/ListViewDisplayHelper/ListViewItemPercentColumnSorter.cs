using System.Windows.Forms;
using System.Collections.Generic;
using Common.Utility;
using System.Globalization;

namespace Common.WinForms.ListViewDisplayHelper
{
    /// <summary>
    /// This class provides an ListViewItem sorter that sorts based on 
    /// a particular subitem column store as a percentage in text.
    /// </summary>
    /// <seealso cref="Common.WinForms.ListViewDisplayHelper.ListViewItemSorter" />
    public class ListViewItemPercentColumnSorter : ListViewItemSorter
    {        
        /// <summary>
        /// The comparer holds the column index, so changing ColumnIndex affects the next sort
        /// without a new sorter.
        /// </summary>
        private ItemComparer _itemComparer = new ItemComparer();

        public ListViewItemPercentColumnSorter(ListView listView, int columnIndex)
            : base(listView)
        {
            ColumnIndex = columnIndex;
        }
        public ListViewItemPercentColumnSorter(ListView listView, SortOrder sortOrder, int columnIndex)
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
        /// Parses the percent string information into a percent (i.e. 50.5%)
        /// </summary>
        /// <param name="percentString">The percent string.</param>
        /// <param name="percent">The percent.</param>
        /// <returns>True if the parse is successful</returns>
        private static bool ParsePercent(string percentString, out decimal percent)
        {
            var percentCultureInfo = CultureInfo.CurrentCulture;
            percent = default(decimal);
            
            if(percentCultureInfo == null && string.IsNullOrEmpty(percentString))
                return false;

            // Only the symbol of the current culture is removed, and parsing also uses that
            // culture. For example "50.5%" gives 50.5 where the decimal point is '.'.
            percentString = percentString.Replace(percentCultureInfo.NumberFormat.PercentSymbol, string.Empty);

            // Text that was only a percent sign counts as unparsable rather than zero.
            if(string.IsNullOrEmpty(percentString))
                return false;

            return decimal.TryParse(percentString, out percent);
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
                    
                // Items with fewer subitems than the column index are treated as unparsable, not
                // as an error.
                if (x.SubItems.Count > ColumnIndex)
                    xText = x.SubItems[ColumnIndex].Text;
                if (y.SubItems.Count > ColumnIndex)
                    yText = y.SubItems[ColumnIndex].Text;

                decimal xOut = default(decimal), yOut = default(decimal);
                bool xParse = xText != null && ListViewItemPercentColumnSorter.ParsePercent(xText, out xOut);
                bool yParse = yText != null && ListViewItemPercentColumnSorter.ParsePercent(yText, out yOut);
                // When both values parse they compare numerically. Otherwise a parsable value
                // ranks above an unparsable one, e.g. "10%" after "n/a", and two unparsable values
                // are equal.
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
