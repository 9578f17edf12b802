using Common.Utility;
using Common.WinForms.ListViewDisplayHelper;
using Crossfire.Keybinding;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Crossfire.GamePanels.KeybindPanel
{
    /// <summary>
    /// Sorts list items by the key binding held in each item's tag; the location half of the tag is
    /// not compared.
    /// </summary>
    public class KeybindSorter : ListViewItemTagSorter<Tuple<KeybindManager.KeybindLocations, KeyBind>>
    {
        protected override IComparer<Tuple<KeybindManager.KeybindLocations, KeyBind>> TagComparer { get; } = new KeybindComparer();

        public KeybindSorter(ListView listView)
            : base(listView)
        { }

        public KeybindSorter(ListView listView, SortOrder sortOrder)
            : base(listView, sortOrder)
        { }

        private class KeybindComparer : IComparer<Tuple<KeybindManager.KeybindLocations, KeyBind>>
        {
            public int Compare(Tuple<KeybindManager.KeybindLocations, KeyBind> x, Tuple<KeybindManager.KeybindLocations, KeyBind> y)
            {
                // Uses the declared order of the key value rather than its name, so equal keys
                // compare as 0 whatever their location.
                return x.Item2.Key.CompareOrderedValues(y.Item2.Key);
            }
        }
    }

    /// <summary>
    /// Groups items by the text of one column and orders the groups by game key.
    /// </summary>
    public class KeybindGrouper : ListViewItemColumnGrouper
    {
        protected override IComparer<ListViewGroup> GroupSorter { get; } = new KeybindComparer();

        /// <param name="listView">The listview control to bind</param>
        /// <param name="columnIndex">The index of the column that is to have its items grouped.</param>
        public KeybindGrouper(ListView listView, int columnIndex)
            : base(listView, columnIndex)
        {
            // added to override prepend and append
            // did this to keep constructor identical to base class
            this.PrependColumnHeader = false;
            // Both flags are cleared so each group header is the bare column text, which the
            // comparer must parse back into a key.
            this.AppendItemCount = false;
        }

        /// <param name="listView">The listview control to bind</param>
        /// <param name="sortOrder">The sort order for the groups.</param>
        /// <param name="columnIndex">The column index by which the items are grouped.</param>
        public KeybindGrouper(ListView listView, SortOrder sortOrder, int columnIndex)
            : base(listView, sortOrder, columnIndex)
        { // added to override prepend and append
            // did this to keep constructor identical to base class
            this.PrependColumnHeader = false;
            this.AppendItemCount = false;
        }

        private class KeybindComparer : IComparer<ListViewGroup>
        {
            public int Compare(ListViewGroup x, ListViewGroup y)
            {
                KeyBind.GameKeys xGroup;
                KeyBind.GameKeys yGroup;
                // When both headers parse as game keys they are ordered by the enum's declared
                // order; if either fails, both fall back to plain text order.
                if (EnumDescription.TryParse(x.Header, true, out xGroup)
                    && EnumDescription.TryParse(y.Header, true, out yGroup))
                {
                    return xGroup.CompareOrderedValues(yGroup);
                }
                // Text fallback is ordinal-culture CompareTo and throws if x.Header is null.
                return x.Header.CompareTo(y.Header);
            }
        }
    }

    /// <summary>
    /// Same as KeybindGrouper but the groups are ordered by binding location.
    /// </summary>
    public class KeybindLocationGrouper : ListViewItemColumnGrouper
    {
        protected override IComparer<ListViewGroup> GroupSorter { get; } = new KeybindComparer();

        /// <param name="listView">The listview control to bind</param>
        /// <param name="columnIndex">The index of the column that is to have its items grouped.</param>
        public KeybindLocationGrouper(ListView listView, int columnIndex)
            : base(listView, columnIndex)
        {
            // added to override prepend and append
            // did this to keep constructor identical to base class
            this.PrependColumnHeader = false;
            // Headers must stay undecorated so they still parse as a location name.
            this.AppendItemCount = false;
        }

        /// <param name="listView">The listview control to bind</param>
        /// <param name="sortOrder">The sort order for the groups.</param>
        /// <param name="columnIndex">The column index by which the items are grouped.</param>
        public KeybindLocationGrouper(ListView listView, SortOrder sortOrder, int columnIndex)
            : base(listView, sortOrder, columnIndex)
        { // added to override prepend and append
            // did this to keep constructor identical to base class
            this.PrependColumnHeader = false;
            this.AppendItemCount = false;
        }

        private class KeybindComparer : IComparer<ListViewGroup>
        {
            public int Compare(ListViewGroup x, ListViewGroup y)
            {
                KeybindManager.KeybindLocations xGroup;
                KeybindManager.KeybindLocations yGroup;
                // Both headers must parse as locations before enum order is used; otherwise
                // headers compare as text.
                if (EnumDescription.TryParse(x.Header, true, out xGroup)
                    && EnumDescription.TryParse(y.Header, true, out yGroup))
                {
                    return xGroup.CompareOrderedValues(yGroup);
                }
                return x.Header.CompareTo(y.Header);
            }
        }
    }
}
