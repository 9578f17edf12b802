using Common.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Common.WinForms.ListViewDisplayHelper
{
    /// <summary>
    /// This class assists with the management and ownership of several ListViews and their state.
    /// </summary>
    /// <remarks>
    /// View selection, grouping, sorting are exposed as a ContextMenu from the instance, which may be accessed by WinForms
    /// control.ContextMenu property.
    /// State saving and restoring can be performed via SaveState and LoadState methods.
    /// </remarks>
    public class ListViewDisplayHelper
    {
        #region fields and properties

        /// <summary>
        /// Radio group ids keep view, sorter and grouper items apart even when they share a menu;
        /// each id must stay distinct from the others.
        /// </summary>
        private const int ViewRadioGroup = 5;
        private const int SorterRadioGroup = 10;
        private const int GrouperRadioGroup = 20;

        /// <summary>
        /// Keyed by column index; a column gets a menu only once a sorter or grouper is added for
        /// it, so a header click on a column with no entry does nothing.
        /// </summary>
        public Dictionary<int, ContextMenuStrip> ColumnContextMenus { get; } = new Dictionary<int, ContextMenuStrip>();
        private ListView _listView;

        /// <summary>
        /// Passed by ref to SetView on every view change, so the first column width can be kept and
        /// restored across styles.
        /// </summary>
        private int _firstColumnWidth;
        /// <summary>
        /// Widths as they were at construction, used by LoadState and ResetState as the fallback
        /// and factory widths.
        /// </summary>
        private List<int> _columnWidths = new List<int>();
        private HashSet<ToolStripMenuItem> _clearGroupsItems = new HashSet<ToolStripMenuItem>();

        public View CurrentView => _listView.View;
        public ListViewItemSorter CurrentSorter { get; private set; }
        public ListViewItemGrouper CurrentGrouper { get; private set; }

        public ListViewItemSorter DefaultSorter { get; private set; }
        public ListViewItemGrouper DefaultGrouper { get; private set; }

        public ContextMenuStrip ViewContextMenu { get; private set; }
        public ContextMenuStrip SorterContextMenu { get; private set; }
        public ContextMenuStrip GrouperContextMenu { get; private set; }

        /// <summary>
        /// Null while no menu of that kind has been added, and also when no item in it is checked.
        /// </summary>
        public ToolStripRadioMenuItem CurrentViewMenuItem => ViewContextMenu == null ? null : ToolStripRadioMenuItem.GetCheckedItem(ViewContextMenu.Items, ViewRadioGroup);
        public ToolStripRadioMenuItem CurrentSorterMenuItem => SorterContextMenu == null ? null : ToolStripRadioMenuItem.GetCheckedItem(SorterContextMenu.Items, SorterRadioGroup);
        public ToolStripRadioMenuItem CurrentGrouperMenuItem => GrouperContextMenu == null ? null : ToolStripRadioMenuItem.GetCheckedItem(GrouperContextMenu.Items, GrouperRadioGroup);

        public ToolStripRadioMenuItem DefaultViewMenuItem { get; private set; }
        public ToolStripRadioMenuItem DefaultSorterMenuItem { get; private set; }
        public ToolStripRadioMenuItem DefaultGrouperMenuItem { get; private set; }
        #endregion

        #region non public methods

        /// <summary>
        /// Event listener for ListView ColumnClick which categorises plain clicks as a request
        /// to sort by the clicked column and shift clicks as a group request.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Exact match: Shift combined with Ctrl or Alt counts as a plain click and sorts.
            if (Control.ModifierKeys == Keys.Shift)
                CycleColumnGroupers(e.Column);
            else
                CycleColumnSorters(e.Column);
        }

        /// <summary>
        /// Event listener for ListView's ColumnRightClick to trigger display of column menu for clicked column.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListViewEx_ColumnRightClick(object sender, ColumnClickEventArgs e)
        {
            ShowColumnContextMenu(e.Column);
        }
        #endregion

        #region public methods

        public ListViewDisplayHelper(ListView listView)
        {
            if (listView == null)
                throw new ArgumentNullException(nameof(listView));
            
            _listView = listView;

            listView.ColumnClick += ListView_ColumnClick;
            // Only this subclass raises ColumnRightClick, so other list views get no column menu
            // on right click.
            if (listView is ListViewExHeaderClick listViewEx)
                listViewEx.ColumnRightClick += ListViewEx_ColumnRightClick;

            if (listView.Columns.Count > 0)
                _firstColumnWidth = listView.Columns[0].Width;

            foreach (var column in _listView.Columns.OfType<ColumnHeader>())
                _columnWidths.Add(column.Width);
        }

        /// <summary>
        /// This sets the listViewItem's listViewGroup to the current ListViewGroup specified by the
        /// current grouper and its groupingcolumn and the listViewItem's content.
        /// </summary>
        /// <param name="listViewItem"></param>
        public void SetItemGroup(ListViewItem listViewItem)
        {
            // With no grouper active the item is taken out of any group, so a new item never lands
            // in a stale group.
            if (CurrentGrouper != null)
                CurrentGrouper.SetGroup(listViewItem);
            else
                listViewItem.Group = null;
        }

        /// <summary>
        /// This displays the ContextMenu mapped to the listView column indexed by the columnIndex
        /// at the current mouse position.
        /// </summary>
        /// <param name="columnIndex"></param>
        public void ShowColumnContextMenu(int columnIndex)
        {
            if(ColumnContextMenus.TryGetValue(columnIndex, out var columnMenu))
            {
                columnMenu.Show(Control.MousePosition);
            }
        }

        /// <summary>
        /// This performs clicks on the context menu responsible for controlling the display style of the ListView
        /// using each menu item in turn.
        /// </summary>
        /// <returns>The ToolStripMenuItem that was performed</returns>
        public ToolStripMenuItem CycleView()
        {
            if (ViewContextMenu == null)
                return null;
            
            // Returns null when the menu has no item yet, because nothing can be clicked.
            return ToolStripRadioMenuItem.PerformClickNext(ViewContextMenu.Items, ViewRadioGroup);
        }

        /// <summary>
        /// There may be more than one column in the ListView.
        /// Each column may have its own associated ContextMenu.
        /// Executing the context menu responsible for controlling the sorting for each column in turn is performed by this
        /// method.
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <returns>The ToolStripMenuItem that was performed</returns>
        public ToolStripMenuItem CycleColumnSorters(int columnIndex)
        {
            return CycleColumn(columnIndex, SorterRadioGroup);
        }

        /// <summary>
        /// There may be more than one column in the ListView.
        /// Each column may have its own associated ContextMenu.
        /// Executing the context menu responsible for controlling the grouping for each column in turn is performed by this
        /// method.
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <returns>The ToolStripMenuItem that was performed</returns>
        public ToolStripMenuItem CycleColumnGroupers(int columnIndex)
        {
            return CycleColumn(columnIndex, GrouperRadioGroup);
        }

        private ToolStripMenuItem CycleColumn(int columnIndex, int radioGroup)
        {
            if (!ColumnContextMenus.TryGetValue(columnIndex, out var columnMenu))
                return null;

            // Column menus hold sorter items, grouper items and plain items together, so only
            // items of the requested radio group are cycled.
            var toolStripClickables = (from x in columnMenu.Items.OfType<ToolStripRadioMenuItem>() where x.RadioGroup == radioGroup select x).Cast<ToolStripMenuItem>().ToList();
            if (toolStripClickables == null || toolStripClickables.Count == 0)
                return null;

            // For groupers the menu's "clear groups" item, if any, joins the cycle, so a full cycle
            // passes through it before returning to the first grouper. After AddListViewItemClearGroups
            // this gives the order group A, group B, clear, group A.
            if (radioGroup == GrouperRadioGroup)
            {
                var clearGroupsItem = columnMenu.Items.OfType<ToolStripMenuItem>().LastOrDefault(x => _clearGroupsItems.Contains(x));
                if (clearGroupsItem != null)
                    toolStripClickables.Add(clearGroupsItem);
            }

            // FindIndex gives -1 when nothing is checked, so the cycle starts at index 0. With
            // three items and index 2 checked, (2 + 1) % 3 = 0 wraps back to the first.
            var nextChecked = (toolStripClickables.FindIndex(x => x.Checked) + 1) % toolStripClickables.Count;
            toolStripClickables[nextChecked].PerformClick();
            return toolStripClickables[nextChecked];
        }

        /// <summary>
        /// Uncheck all radio button menu items in the specified radio menu with
        /// the exception of those in a specified list.
        /// </summary>
        /// <param name="RadioGroup"></param>
        /// <param name="IgnoreItems"></param>
        private void UnselectItemsInGroup(int RadioGroup, IEnumerable<ToolStripRadioMenuItem> IgnoreItems = null)
        {
            // Sorter and grouper items are duplicated across the shared menu and the column menus,
            // so every menu must be walked to keep only one visible choice checked.
            List<ToolStripItemCollection> ContextMenus = new List<ToolStripItemCollection>();
            if (ColumnContextMenus != null)
                ContextMenus.AddRange(ColumnContextMenus.Values.Select(x => x.Items));

            if(SorterContextMenu != null)
                ContextMenus.Add(SorterContextMenu.Items);

            if (GrouperContextMenu != null)
                ContextMenus.Add(GrouperContextMenu.Items);
           
            foreach (var itemCollection in ContextMenus)
            {
                var tsmis = from x in itemCollection.OfType<ToolStripRadioMenuItem>()
                            where x.RadioGroup == RadioGroup
                            select x;

                foreach (var tsmi in tsmis )
                {
                    // The ignore list holds the pair of twin items for one option, so both copies
                    // stay checked while all other options are cleared.
                    if(IgnoreItems == null || !IgnoreItems.Contains(tsmi))
                        tsmi.Checked = false;
                }
            }
        }

        /// <summary>
        /// Add a menu item that sets the list view to a specified style (View).
        /// </summary>
        /// <param name="text">The text associated with the menu item (the displayed style)</param>
        /// <param name="image">The icon associated with the style menu item</param>
        /// <param name="view">The style of View to switch to when this option is clicked.</param>
        /// <param name="defaultView">True if this style should be the default.</param>
        public void AddListViewChangeView(string text, Image image, View view, bool defaultView = false)
        {
            var tsmi = new ToolStripRadioMenuItem
            {
                Checked = defaultView,
                Image = image,
                RadioGroup = ViewRadioGroup,
                Text = text
            };

            if (ViewContextMenu == null)
                ViewContextMenu = new ContextMenuStrip();
            ViewContextMenu.Items.Add(tsmi);

            // Forces layout once if the item has no parent yet, so GetCurrentParent resolves
            // before the menu is first shown.
            if (tsmi.GetCurrentParent() == null)
                ViewContextMenu.PerformLayout();

            // Every view item writes through the same width field, so all styles share one saved
            // first column width.
            tsmi.Click += (s, e) => _listView.SetView(view, ref _firstColumnWidth);

            // Applied at once, so the list shows the default style before any click.
            if (defaultView)
            {
                _listView.SetView(view, ref _firstColumnWidth);
                DefaultViewMenuItem = tsmi;
            }
        }

        /// <summary>
        /// Add a menu item that sets the list view items to be ordered by a particular sorter.
        /// </summary>
        /// <param name="text">The text associated with the sorter (associated with the menu item)</param>
        /// <param name="image">The icon associated with the menu item</param>
        /// <param name="itemSorter">An instance of the sorter class to use this option</param>
        /// <param name="columnIndex">The column index to add this as a sorter option (>= 0), -1 indicates none</param>
        /// <param name="defaultSort">True if this should be the default sort</param>
        public void AddListViewItemSorter(string text, Image image, ListViewItemSorter itemSorter, int columnIndex = -1, bool defaultSort = false)
        {
            var tsmi = new ToolStripRadioMenuItem
            {
                Checked = defaultSort,
                Image = image,
                RadioGroup = SorterRadioGroup,
                Text = text
            };

            if (SorterContextMenu == null)
                SorterContextMenu = new ContextMenuStrip();
            SorterContextMenu.Items.Add(tsmi);

            if (tsmi.GetCurrentParent() == null)
                SorterContextMenu.PerformLayout();

            // -1 means the sorter is only in the shared sorter menu. Any other value also puts a
            // "Sort by" twin in that column's menu.
            if (columnIndex != -1)
            {
                var tsmiColumn = new ToolStripRadioMenuItem
                {
                    Checked = defaultSort,
                    Image = image,
                    RadioGroup = SorterRadioGroup,
                    Text = "Sort by " + text
                };

                if (!ColumnContextMenus.ContainsKey(columnIndex))
                    ColumnContextMenus[columnIndex] = new ContextMenuStrip();

                // Indexes are counted among radio items only, but Insert uses positions among all
                // items. This keeps sorters before groupers only while no separator or plain item
                // comes first.
                var insertAt = ColumnContextMenus[columnIndex].Items.OfType<ToolStripRadioMenuItem>().ToList().FindIndex(x => x.RadioGroup == GrouperRadioGroup);
                if (insertAt == -1)
                    ColumnContextMenus[columnIndex].Items.Add(tsmiColumn);
                else
                    ColumnContextMenus[columnIndex].Items.Insert(insertAt, tsmiColumn);

                if (tsmiColumn.GetCurrentParent() == null)
                    ColumnContextMenus[columnIndex].PerformLayout();

                // Each twin checks the other when clicked, so the shared menu and the column menu
                // always show the same choice.
                tsmiColumn.Click += (s, e) =>
                {
                   CurrentSorter = itemSorter;
                    itemSorter.Sort();
                    UnselectItemsInGroup(SorterRadioGroup, new ToolStripRadioMenuItem[] {tsmiColumn, tsmi} );
                    tsmi.Checked = true;
                };

                tsmi.Click += (s, e) =>
                {
                    CurrentSorter = itemSorter;
                    itemSorter.Sort();
                    UnselectItemsInGroup(SorterRadioGroup, new ToolStripRadioMenuItem[] { tsmiColumn, tsmi });
                    tsmiColumn.Checked = true;
                };
            }
            else
            {
                tsmi.Click += (s, e) =>
                {
                    CurrentSorter = itemSorter;
                    itemSorter.Sort();
                    UnselectItemsInGroup(SorterRadioGroup, new ToolStripRadioMenuItem[] { tsmi });
                };
            }

            // Sorts right away and becomes the item ResetState clicks; a later default sorter
            // replaces an earlier one.
            if(defaultSort)
            {
                CurrentSorter = itemSorter;
                DefaultSorter = itemSorter;
                DefaultSorterMenuItem = tsmi;
                itemSorter.Sort();
            }
        }

        /// <summary>
        /// Add a menu item that sets the list view items to be ordered by a particular grouper.
        /// </summary>
        /// <param name="text">The text associated with the grouper (associated with the menu item)</param>
        /// <param name="image">The icon associated with the menu item</param>
        /// <param name="itemGrouper">An instance of the grouper class to use this option</param>
        /// <param name="columnIndex">The column index to add this as a grouper option (>= 0), -1 indicates none</param>
        /// <param name="defaultGroup">True if this should be the default group</param>
        public void AddListViewItemGrouper(string text, Image image, ListViewItemGrouper itemGrouper, int columnIndex = -1, bool defaultGroup = false)
        {
            var tsmi = new ToolStripRadioMenuItem
            {
                Checked = defaultGroup,
                Image = image,
                RadioGroup = GrouperRadioGroup,
                Text = text
            };

            if (GrouperContextMenu == null)
                GrouperContextMenu = new ContextMenuStrip();
            GrouperContextMenu.Items.Add(tsmi);

            if (tsmi.GetCurrentParent() == null)
                GrouperContextMenu.PerformLayout();

            if (columnIndex != -1)
            {
                var tsmiColumn = new ToolStripRadioMenuItem
                {
                    Checked = defaultGroup,
                    Image = image,
                    RadioGroup = GrouperRadioGroup,
                    Text = "Group by " + text
                };

                if (!ColumnContextMenus.ContainsKey(columnIndex))
                    ColumnContextMenus[columnIndex] = new ContextMenuStrip();
                // Groupers are appended, so they follow the column's sorters unless sorters are
                // added later; AddListViewItemSorter inserts those before the first grouper.
                ColumnContextMenus[columnIndex].Items.Add(tsmiColumn);
                if (tsmiColumn.GetCurrentParent() == null)
                    ColumnContextMenus[columnIndex].PerformLayout();
                tsmiColumn.Click += (s, e) =>
                {
                    CurrentGrouper = itemGrouper;
                    itemGrouper.Group();
                    UnselectItemsInGroup(GrouperRadioGroup, new ToolStripRadioMenuItem[] { tsmiColumn, tsmi });
                    tsmi.Checked = true;
                };
                tsmi.Click += (s, e) =>
                {
                    CurrentGrouper = itemGrouper;
                    itemGrouper.Group();
                    UnselectItemsInGroup(GrouperRadioGroup, new ToolStripRadioMenuItem[] { tsmiColumn, tsmi });
                    tsmiColumn.Checked = true;
                };
            }
            else
            {
                tsmi.Click += (s, e) =>
                {
                    CurrentGrouper = itemGrouper;
                    itemGrouper.Group();
                    UnselectItemsInGroup(GrouperRadioGroup, new ToolStripRadioMenuItem[] { tsmi });
                };
            }

            if(defaultGroup)
            {
                CurrentGrouper = itemGrouper;
                DefaultGrouper = itemGrouper;
                DefaultGrouperMenuItem = tsmi;
                itemGrouper.Group();
            }
        }

        /// <summary>
        /// Adds an menu item to all of the menus that clears all the sorting options specified.
        /// </summary>
        /// <param name="text">The text associated with the sorter (associated with the menu item)</param>
        /// <param name="image">The icon associated with the menu item</param>
        public void AddListViewItemClearSort(string text, Image image)
        {
            // Add only after all sorters, since menus that are still empty are skipped. A
            // separator and a clear item are appended to each non-empty menu.
            foreach (var contextMenu in ColumnContextMenus.Values.Concat(new ContextMenuStrip[] { SorterContextMenu }))
            {                
                if (contextMenu != null && contextMenu.Items.Count > 0)
                {
                    var itemClearSorts = new ToolStripMenuItem { Text = text, Image = image };
                    itemClearSorts.Click += (s, e) => this.ClearSorts();
                    // This item is a plain item; CycleColumn only uses clear-groups items as the
                    // final grouper step.
                    contextMenu.Items.Add(new ToolStripSeparator());
                    contextMenu.Items.Add(itemClearSorts);
                }
            }
        }

        /// <summary>
        /// Adds an menu item to all of the menus that clears all the groups and any group menus.
        /// </summary>
        /// <param name="text">The text associated with the group (associated with the menu item)</param>
        /// <param name="image">The icon associated with the menu item</param>
        public void AddListViewItemClearGroups(string text, Image image)
        {
            // Runs over the same column menus as the clear-sort items; call after all groupers are
            // added, or empty menus get nothing.
            foreach (var contextMenu in ColumnContextMenus.Values.Concat(new ContextMenuStrip[] { GrouperContextMenu }))
            {
                if (contextMenu != null && contextMenu.Items.Count > 0)
                {
                    var itemClearGroups = new ToolStripMenuItem { Text = text, Image = image };
                    itemClearGroups.Click += (s, e) => this.ClearGroups();
                    _clearGroupsItems.Add(itemClearGroups);
                    contextMenu.Items.Add(new ToolStripSeparator());
                    contextMenu.Items.Add(itemClearGroups);
                }
            }
        }

        /// <summary>
        /// This adds separators before each grouper in every column's context menus (not the group context menu)
        /// </summary>
        public void AddListViewItemSeparators()
        {
            foreach (var columnContextMenu in ColumnContextMenus.Values)
            {
                var toolStripItems = columnContextMenu.Items.OfType<ToolStripRadioMenuItem>().ToList();
                var firstGrouperIndex = toolStripItems.FindIndex(x => x.RadioGroup == GrouperRadioGroup);
                // Index 0 is skipped, so a menu that starts with groupers gets no leading
                // separator. The index is counted among radio items only, like the sorter
                // insertion point.
                if(firstGrouperIndex > 0)
                    columnContextMenu.Items.Insert(firstGrouperIndex, new ToolStripSeparator());
            }
        }

        /// <summary>
        /// Clears all the list sorts by breaking the link between the list and the items sorter instance and
        /// unselecting any menu items for sorting.
        /// </summary>
        public void ClearSorts()
        {
            CurrentSorter = null;
            // Removing the comparer leaves the items in their current order; nothing is re-sorted.
            _listView.ListViewItemSorter = null;
            UnselectItemsInGroup(SorterRadioGroup);
        }

       
        /// <summary>
        /// Clears the groups of the list view and unselects any groups in the menus.
        /// </summary>
        public void ClearGroups()
        {
            CurrentGrouper = null;
            _listView.Groups.Clear();
            UnselectItemsInGroup(GrouperRadioGroup);
        }

        /// <summary>
        /// Saves the current state of the list view.
        /// </summary>
        public string SaveState()
        {
            // Format is "view|sorter|grouper|width0|width1...". Indexes point into the shared
            // menus, -1 means none, e.g. "1|0|-1|120|80".
            var viewItemIndex = CurrentViewMenuItem == null ? -1 : ViewContextMenu.Items.IndexOf(CurrentViewMenuItem);
            var sorterItemIndex = CurrentSorterMenuItem == null ? -1 : SorterContextMenu.Items.IndexOf(CurrentSorterMenuItem);
            var grouperItemIndex = CurrentGrouperMenuItem == null ? -1 : GrouperContextMenu.Items.IndexOf(CurrentGrouperMenuItem);
            var saveString = $"{viewItemIndex}|{sorterItemIndex}|{grouperItemIndex}";

            foreach (var c in _listView.Columns.OfType<ColumnHeader>())
                saveString += $"|{c.Width}";

            return saveString;
        }

        /// <summary>
        /// Restores the state saved in the string
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public bool LoadState(string state)
        {
            if (string.IsNullOrWhiteSpace(state))
                return false;

            var values = state.Split(new char[] { '|' });
            if (values == null || values.Length < 3)
                return false;

            if (!int.TryParse(values[0], out int viewItemIndex))
                return false;

            if (!int.TryParse(values[1], out int sorterItemIndex))
                return false;

            if (!int.TryParse(values[2], out int grouperItemIndex))
                return false;

            // -1 for the view leaves the current style alone, unlike sorter and grouper, where -1
            // clears.
            if (viewItemIndex != -1 && ViewContextMenu != null)
            {
                // An index out of range stops the restore, so any earlier steps stay applied and
                // the widths are not restored.
                if (viewItemIndex < 0 || viewItemIndex >= ViewContextMenu.Items.Count)
                    return false;

                // Clicking the saved item runs its handlers, which re-sort or re-group and sync
                // the twin items in the column menus.
                ViewContextMenu.Items[viewItemIndex].PerformClick();
            }
            if (sorterItemIndex == -1)
            {
                ClearSorts();
            }
            else if (SorterContextMenu != null)
            {
                if (sorterItemIndex < 0 || sorterItemIndex >= SorterContextMenu.Items.Count)
                    return false;

                SorterContextMenu.Items[sorterItemIndex].PerformClick();
            }
            if(grouperItemIndex == -1)
            {
                ClearGroups();
            }
            else if (GrouperContextMenu != null)
            {
                if (grouperItemIndex < 0 || grouperItemIndex >= GrouperContextMenu.Items.Count)
                    return false;

                GrouperContextMenu.Items[grouperItemIndex].PerformClick();
            }

            // Column i reads field i + 3. A missing or unparsable width falls back to the width
            // captured at construction.
            for(int i = 0, valIndex = 3; i < _listView.Columns.Count; i++, valIndex++)
            {
                if (valIndex < values.Length && int.TryParse(values[valIndex], out int width))
                    _listView.Columns[i].Width = width;
                else if (i < _columnWidths.Count)
                    _listView.Columns[i].Width = _columnWidths[i];
            }

            return true;
        }

        /// <summary>
        /// Resets the list view to factory settings.
        /// </summary>
        public void ResetState()
        {
            if(DefaultViewMenuItem != null)
                DefaultViewMenuItem?.PerformClick();
            else
                ViewContextMenu?.Items[0]?.PerformClick();
            
            // Everything is cleared first, because the default items may not exist; then defaults
            // are clicked where set.
            ClearSorts();
            ClearGroups();

            DefaultSorterMenuItem?.PerformClick();
            DefaultGrouperMenuItem?.PerformClick();

            // Bounded by both counts, since columns added after construction have no stored width.
            for (var i = 0; i < _listView.Columns.Count && i < _columnWidths.Count; i++)
                _listView.Columns[i].Width = _columnWidths[i];
        }
        #endregion
    }
}
