/*
 * Switches a ListView's view. Across switches it keeps the first column's Details width in the
 * caller-owned SavedDetailColumnWidth. For grouped SmallIcon display, it sizes that column to the
 * widest item text plus the icon width, then re-sorts or rearranges the items.
 */
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System;

namespace Common.WinForms.ListViewDisplayHelper
{
	static public class ListViewDisplayHelperViewExtensions
	{
		static public void SetView(this ListView listView, View view, ref int SavedDetailColumnWidth)
		{
			if (listView == null)
				return;

			// Setting SmallIcon again on a grouped list is not skipped, so the width is
			// recomputed.
			if (!((view == View.SmallIcon) && (listView.Groups.Count > 0) && listView.ShowGroups))
			{
				if (listView.View == view)
					return;
			}

			float MaxItemText = 0;
			if (listView.IsHandleCreated)
			{
				if (listView.ShowGroups && (listView.Groups.Count > 0) && (view == View.SmallIcon) && (listView.Items.Count > 0))
				{
					using (Graphics g = listView.CreateGraphics())
					{
						MaxItemText = listView.Items.OfType<ListViewItem>().Max(x => g.MeasureString(x.Text, x.Font ?? listView.Font).Width);
					}

					if (listView.SmallImageList != null)
						MaxItemText += listView.SmallImageList.ImageSize.Width;
				}
			}

			if (listView.Columns.Count > 0 && listView.View == View.Details)
				SavedDetailColumnWidth = listView.Columns[0].Width;

			listView.View = view;

			if (view == View.Details && listView.Columns.Count > 0 && SavedDetailColumnWidth > 0)
				listView.Columns[0].Width = SavedDetailColumnWidth;

			if (view == View.SmallIcon && MaxItemText > 0)
			{
				if (listView.Columns.Count == 0)
					listView.Columns.Add(new ColumnHeader());

				// For example, a widest text of 87.3 plus a 16-pixel icon gives 103.3, stored as
				// 104.
				listView.Columns[0].Width = (int)Math.Ceiling((double)MaxItemText);

				if (listView.ListViewItemSorter != null)
				{
					listView.Sort();
				}
				else
					listView.ArrangeIcons(listView.Alignment);
			}
		}
	}
}
