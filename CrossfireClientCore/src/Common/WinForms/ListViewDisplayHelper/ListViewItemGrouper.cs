/*
 * Groups a ListView's items by a name supplied by the subclass's GroupNamer. Group rebuilds every
 * group and then sorts them. SetGroup places one item and, when needed, creates its group at the
 * sorted position. Groups are ordered by Name through GroupSorter and reversed for Descending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Common.Utility;

namespace Common.WinForms.ListViewDisplayHelper
{
	public abstract class ListViewItemGrouper
	{
		public ListViewItemGrouper(ListView listView)
		{
			if (listView == null)
				throw new ArgumentNullException(nameof(listView));

			this.listView = listView;
		}

		public ListViewItemGrouper(ListView listView, SortOrder sortOrder) : this(listView)
		{
			SortOrder = sortOrder;
		}

		public SortOrder SortOrder { get; set; } = SortOrder.Ascending;
		public bool AppendItemCount { get; set; } = true;
		public string CustomDefaultGroupName { get; set; } = "";

		protected ListView listView { get; private set; }

		private GroupNameAlphanumericComparer _DefaultGroupSorter = new GroupNameAlphanumericComparer();
		/// <summary>
		/// A subclass may return null to turn sorting off; new groups are then appended.
		/// </summary>
		protected virtual IComparer<ListViewGroup> GroupSorter { get { return _DefaultGroupSorter; } }

		public void Group()
		{
			listView.BeginUpdate();
			listView.Groups.Clear();

			foreach (var lvItemGroup in listView.Items.OfType<ListViewItem>().GroupBy(x => GroupNamer(x)))
			{
				string groupName = lvItemGroup.Key;
				// An empty name falls back to CustomDefaultGroupName; if that is empty too, the
				// items are left ungrouped.
				if (string.IsNullOrEmpty(groupName))
				{
					groupName = CustomDefaultGroupName;
					if (string.IsNullOrEmpty(groupName))
					{
						foreach (ListViewItem lvItem in lvItemGroup)
							lvItem.Group = null;

						continue;
					}
				}

				// The count goes only into the header text, e.g. "Foo (3)"; Name stays "Foo" for
				// sorting and for SetGroup lookups.
				string groupDisplayName = AppendItemCount ? string.Format("{0} ({1})", groupName, lvItemGroup.Count()) : groupName;
				ListViewGroup lvGroup = listView.Groups.Add(groupName, groupDisplayName);
				foreach (ListViewItem lvItem in lvItemGroup)
					lvItem.Group = lvGroup;
			}

			SortGroups();
			listView.EndUpdate();
		}

		public void SetGroup(ListViewItem lvItem)
		{
			string groupName = GroupNamer(lvItem);
			// An item with no name keeps its current group, and CustomDefaultGroupName is not used
			// here.
			if (string.IsNullOrEmpty(groupName))
				return;

			List<ListViewGroup> groups = listView.Groups.OfType<ListViewGroup>().ToList();
			ListViewGroup targetGroup = groups.FirstOrDefault(x => x.Name == groupName);
			if (targetGroup == null)
			{
				// Groups created here show no item count in their header.
				targetGroup = new ListViewGroup(groupName, groupName);
				if (GroupSorter == null || groups.Count == 0)
				{
					listView.Groups.Add(targetGroup);
				}
				else
				{
					// Reversing makes the copy ascending in both orders, which the edge tests and
					// BinarySearch rely on.
					if (SortOrder == SortOrder.Descending)
						groups.Reverse();

					if (GroupSorter.Compare(groups.Last(), targetGroup) <= 0)
					{
						if (SortOrder == SortOrder.Ascending)
							listView.Groups.Add(targetGroup);
						else
							listView.Groups.Insert(0, targetGroup);
					}
					else if (GroupSorter.Compare(groups.First(), targetGroup) >= 0)
					{
						if (SortOrder == SortOrder.Ascending)
							listView.Groups.Insert(0, targetGroup);
						else
							listView.Groups.Add(targetGroup);
					}
					else
					{
						int index = groups.BinarySearch(targetGroup, GroupSorter);
						if (index < 0)
							index = ~index;

						if (SortOrder == SortOrder.Descending)
							index = groups.Count - index;

						listView.Groups.Insert(index, targetGroup);

						var GroupsArray = listView.Groups.OfType<ListViewGroup>().ToArray();
						listView.Groups.Clear();
						listView.Groups.AddRange(GroupsArray);
					}
				}
			}
			lvItem.Group = targetGroup;
		}

		private void SortGroups()
		{
			// With SortOrder.None, groups keep the order in which their first item appears.
			if ((GroupSorter == null) || (listView.Groups.Count == 0) || (SortOrder == SortOrder.None))
				return;

			ListViewGroup[] groupArray = new ListViewGroup[listView.Groups.Count];
			listView.Groups.CopyTo(groupArray, 0);
			Array.Sort(groupArray, GroupSorter);

			if (SortOrder == SortOrder.Descending)
				Array.Reverse(groupArray);

			listView.Groups.Clear();
			listView.Groups.AddRange(groupArray);
		}

		protected abstract string GroupNamer(ListViewItem listViewItem);

		protected class GroupNameAlphanumericComparer : IComparer<ListViewGroup>
		{
			public int Compare(ListViewGroup x, ListViewGroup y)
			{
				return _comparer.Compare(x.Name, y.Name);
			}

			AlphanumericComparer _comparer = new AlphanumericComparer();
		}
	}
}
