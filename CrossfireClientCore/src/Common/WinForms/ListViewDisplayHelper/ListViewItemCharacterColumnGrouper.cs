/*
 * Names a list view group after the first character of a column's text, so items fall into letter,
 * digit, space and symbol groups.
 */
using System.Globalization;
using System.Windows.Forms;

namespace Common.WinForms.ListViewDisplayHelper
{
    public class ListViewItemCharacterColumnGrouper : ListViewItemColumnGrouper
    {
        public ListViewItemCharacterColumnGrouper(ListView listView, int columnIndex) : base(listView, columnIndex)
        {
        }

        public ListViewItemCharacterColumnGrouper(ListView listView, SortOrder sortOrder, int columnIndex) : base(listView, sortOrder, columnIndex)
        {
        }

        protected override string GroupColumnNamer(string subItemText)
        {
            return GetCharacterGroup(subItemText);
        }

        /// <summary>
        /// Examples: "apple" gives "A", "42" gives "0-9", " x" gives "Space", and "#1" or a
        /// non-ASCII letter gives "Symbol". Null or empty text gives an empty string, which
        /// GroupNamer returns as is, without the header prefix.
        /// </summary>
        public static string GetCharacterGroup(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }
            char c = str[0];
            if (c == ' ')
            {
                return "Space";
            }
            if (c >= '0' && c <= '9')
            {
                return "0-9";
            }
            // Only ASCII letters get a group of their own.
            if (c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z')
            {
                return char.ToUpper(c, CultureInfo.CurrentCulture).ToString();
            }
            return "Symbol";
        }
    }
}
