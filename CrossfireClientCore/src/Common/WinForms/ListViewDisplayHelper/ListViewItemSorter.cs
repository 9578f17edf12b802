/*
 * Sorts ListView items through a comparer supplied by a subclass. ListViewItemSorter installs
 * itself as the list's ListViewItemSorter and applies SortOrder. ListViewItemTagSorter compares
 * items by their Tag objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Common.Utility;

namespace Common.WinForms.ListViewDisplayHelper
{
	public abstract class ListViewItemSorter : IComparer
	{
		public ListViewItemSorter(ListView listView)
		{
			if (listView == null)
				throw new ArgumentNullException(nameof(listView));

			this.listView = listView;
		}

		public ListViewItemSorter(ListView listView, SortOrder sortOrder) : this(listView)
		{
			SortOrder = sortOrder;
		}

		public SortOrder SortOrder { get; set; } = SortOrder.Ascending;

		protected ListView listView { get; private set; }

		/// <summary>
		/// SortOrder.None reports every pair as equal, and Descending negates the item comparer's
		/// result. An argument that is not a ListViewItem reaches ItemSorter as null.
		/// </summary>
		public int Compare(object x, object y)
		{
			if (SortOrder == SortOrder.None)
				return 0;

			ListViewItem lvi1 = x as ListViewItem;
			ListViewItem lvi2 = y as ListViewItem;

			int compare = ItemSorter.Compare(lvi1, lvi2);

			if (SortOrder == SortOrder.Ascending)
				return compare;

			return -compare;
		}

		protected abstract IComparer<ListViewItem> ItemSorter { get; }

		public void Sort()
		{
			listView.BeginUpdate();
			listView.ListViewItemSorter = this;
			listView.Sort();
			listView.EndUpdate();
		}
	}

	public abstract class ListViewItemTagSorter<T> : ListViewItemSorter where T : class
	{
		public ListViewItemTagSorter(ListView listView) : base(listView)
		{
			// The comparer is built once, from the value TagComparer returns at construction.
			_itemComparer = new ItemComparer(TagComparer);
		}

		public ListViewItemTagSorter(ListView listView, SortOrder sortOrder) : base(listView, sortOrder)
		{
			_itemComparer = new ItemComparer(TagComparer);
		}

		private class ItemComparer : IComparer<ListViewItem>
		{
			IComparer<T> comparer;
			public ItemComparer(IComparer<T> comparer)
			{
				this.comparer = comparer;
			}

			public int ColumnIndex { get; set; }

			/// <summary>
			/// In ascending order, items whose Tag is not a T sort before those with one, and two
			/// such items are equal; for example, a null Tag against a T Tag returns -1.
			/// </summary>
			public int Compare(ListViewItem x, ListViewItem y)
			{
				T tx = x.Tag as T;
				T ty = y.Tag as T;

				if (tx != null && ty != null)
					return comparer.Compare(tx, ty);
				else if (tx != null)
					return 1;
				else if (ty != null)
					return -1;
				else
					return 0;
			}
		}

		protected abstract IComparer<T> TagComparer { get; }

		ItemComparer _itemComparer;
		protected override IComparer<ListViewItem> ItemSorter { get { return _itemComparer; } }
	}
}
