using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Common.WinForms.ListViewDisplayHelper
{
    /// <summary>
    /// This class provides a grouper that uses a manually defined order to make a group
    /// given a particular subitem column, where the name of the group is distinct and specified
    /// in the OrderedGroupNames list. This will
    /// ensure the groups appear in ascending order based on index of group name in the
    /// specified OrderedGroupNames list.
    /// </summary>
    public abstract class ListViewItemFixedOrderGrouper : ListViewItemColumnGrouper
    {
        private OrderedGroupNamesComparer _comparer;

        /// <summary>
        /// Read from the base constructors, so an override must not depend on fields of the
        /// subclass, which are not yet set at that point.
        /// </summary>
        protected abstract string[] OrderedGroupNames { get; }

        protected abstract int OrderedGroupNameIndex(string itemText);

        public ListViewItemFixedOrderGrouper(ListView listView, SortOrder sortOrder, int columnIndex)
            : base(listView, sortOrder, columnIndex)
        {
            _comparer = new OrderedGroupNamesComparer(OrderedGroupNames);
        }

        protected ListViewItemFixedOrderGrouper(ListView listView, int columnIndex)
            : base(listView, columnIndex)
        {
            _comparer = new OrderedGroupNamesComparer(OrderedGroupNames);
        }

        /// <summary>
        /// An index from OrderedGroupNameIndex outside the list maps to an empty group name.
        /// </summary>
        protected override string GroupColumnNamer(string subItemText)
        {
            var index = OrderedGroupNameIndex(subItemText);
            if (index < 0 || index >= OrderedGroupNames.Length)
                return string.Empty;
            return OrderedGroupNames[index];
        }

        protected override IComparer<ListViewGroup> GroupSorter
        {
            get{ return _comparer; }
        }

        private class OrderedGroupNamesComparer : IComparer<ListViewGroup>
        {
            private string[] _OrderedGroupNames;

            public OrderedGroupNamesComparer(string[] OrderedGroupNames)
            {
                _OrderedGroupNames = OrderedGroupNames;
            }

            public int Compare(ListViewGroup x, ListViewGroup y)
            {
                var groupNameIndexX = -1;
                var groupNameIndexY = -1;

                // Matches by suffix, and the last match wins. Names "Low" and "VeryLow" both match
                // "VeryLow", which takes the later index.
                for (var i = 0; i < _OrderedGroupNames.Length; i++)
                {
                    if (x.Name.EndsWith(_OrderedGroupNames[i]))
                        groupNameIndexX = i;
                    if (y.Name.EndsWith(_OrderedGroupNames[i]))
                        groupNameIndexY = i;
                }

                // Names matching no entry get -1 and sort before every listed group. Two such
                // groups compare equal.
                if (groupNameIndexX == groupNameIndexY)
                    return 0;

                if (groupNameIndexX >= groupNameIndexY)
                    return 1;

                return -1;
            }
        }
    }
}
