/*
 * Shows one dockable list of game items (player inventory, ground, open container or applied
 * equipment, chosen by InventoryType) and turns item manager events into list rows. The list holds
 * only item tags, and each row is looked up in the item manager when it is painted, searched or
 * dragged. IsItemVisible decides which items belong, AddItemToDisplay places one new row, and
 * Refilter rebuilds the whole list when the filter, sort or inline-container setting changes.
 * Context-menu actions and drag-and-drop go through a small set of move methods. These check
 * location and lock state, then ask the item manager to move the item, using the count from the
 * quantity box.
 */
using CrossfireCore.Managers;
using CrossfireCore.Managers.ItemManagement;
using CrossfireCore.ServerConfig.NewClient;
using CrossfireCore.ServerInterface;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using TheBlackRoom.System.Extensions;
using TheBlackRoom.WinForms.Extensions;
using TheBlackRoom.WinForms.Helpers.ListBoxHelpers;

using Common.Drawing;
using Common.Settings;

using Crossfire.GameSettings;
using Crossfire.Properties;
using Crossfire.Utility.Forms;
using Common.WinForms;
using Common.WinForms.ActionMenuHelper;

namespace Crossfire.GamePanels.InventoryPanel
{
    /// <summary>
    /// Base panel for all inventory views. The same class serves all four InventoryTypes, and its
    /// behaviour is switched on InventoryType throughout.
    /// </summary>
    public class GamePanelInventoryBase : GamePanel
    {
        public GamePanelInventoryBase()
        {
            // InitializeComponent must run first, because every control used below is created
            // there, including the filter menu items used as dictionary keys.
            InitializeComponent();

            // Set various display options
            lbItems.SetDoubleBuffered();

            // Register to receive notifications from the game panel parent class
            this.GameInstanceChanged += GamePanel_GameInstanceChanged;
            // The settings pages used by drawing and filtering are assigned only through these two
            // notifications. Until then gsInventoryDisplay, gsInventoryItems and
            // gsInventoryItemTheme are null.
            this.SettingsManagerChanged += GamePanel_SettingsManagerChanged;
            this.ThemeManagerChanged += GamePanel_ThemeManagerChanged;
            // Replaces the list's normal wheel scrolling with a step taken from the
            // MouseWheelScrollAmount setting.
            lbItems.MouseWheel += LbItems_MouseWheel;

            // Setup Mouse Wheel and Indication               
            udNrof.MouseWheel += UdNrof_MouseWheel;
            udNrof.MouseDoubleClick += UdNrof_MouseDoubleClick;
            udNrof.KeyDown += UdNrof_KeyDown;
            // The quantity box supplies the count for take, drop and container moves. Its wheel
            // steps and double-click reset are handled below.
            toolTip1.SetToolTip(udNrof, "MouseWheel:1  Shift-MW:10  Ctrl-MW:25  ShiftCtrl-MW:100  DblClick:Reset");

            // Setup ToolBar stuff
            toolStripTakeDrop.Items.Insert(1, new ToolStripControlHost(udNrof)
            {
                Margin = new Padding(0)
            });

            // Maps each filter menu item to the flags it tests and the result returned when any
            // one of them is set. The All entry, (null, false), is the marker IsItemVisible treats
            // as no filter. For Unapplied, the applied-style flags are paired with false, so an
            // item that is worn, wielded, readied, active or applied is hidden and every other
            // item is shown.
            FlagVisibility = new Dictionary<ToolStripRadioMenuItem, (ItemFlags[] Flags, bool Visibility)>
            {
                [tsbAll] = (null, false),
                [tsbApplied] = (new[] { ItemFlags.Readied, ItemFlags.Wielded, ItemFlags.Worn, ItemFlags.Active, ItemFlags.Applied }, true),
                [tsbUnapplied] = (new[] { ItemFlags.Readied, ItemFlags.Wielded, ItemFlags.Worn, ItemFlags.Active, ItemFlags.Applied }, false),
                [tsbUnpaid] = (new[] { ItemFlags.Unpaid }, true),
                [tsbCursed] = (new[] { ItemFlags.Cursed, ItemFlags.Damned }, true),
                [tsbMagic] = (new[] { ItemFlags.Magic }, true),
                [tsbNotMagic] = (new[] { ItemFlags.Magic }, false),
                [tsbLocked] = (new[] { ItemFlags.Inv_Locked }, true),
                [tsbUnlocked] = (new[] { ItemFlags.Inv_Locked }, false),
                [tsbUnidentified] = (new[] { ItemFlags.Unidentified }, true),
            };


            // Create the common context menu helper
            _listBoxActionHelper = new ListBoxActionMenuHelper(lbItems);
            // The action IDs recorded by SetupActions are rebound later when the alternate mouse
            // binding setting changes, so the helper must exist before this call.
            SetupActions();

            // Create smart control updater
            lbItemsUpdater = new Utility.SmartControlUpdater<ListBox>(
                    lbItems,
                    (c) => { c.UIThread(() => { c.BeginUpdate(); }); },
                    (c) => { c.UIThread(() => { c.EndUpdate(); }); },
                    (c) => { return !this.IsHidden; }
                );

            RegisterToolbar(toolStripFilterSort, true, "FilterToolbar");
            RegisterToolbar(toolStripToggleFind, true, "FindToolbar");
            RegisterToolbar(toolStripTakeDrop, false);

            // Databind the show check boxes for the show panels
            tsbbFind.DataBindings.Add("Checked", toolStripFind, "Visible", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Owns the context menu and the keyboard and mouse shortcuts for list rows. Each action
        /// callback receives the row's value, which is an item tag.
        /// </summary>
        private ListBoxActionMenuHelper _listBoxActionHelper;
        /// <summary>
        /// Wraps lbItems so that batches of item manager changes can be bracketed by BeginUpdate
        /// and EndUpdate on the list. Its last callback reports whether the panel is showing,
        /// through !IsHidden.
        /// </summary>
        private Utility.SmartControlUpdater<ListBox> lbItemsUpdater;

        // Data Object/Class and Serialization Methods
        #region Data Object/Class and Serialization Methods

        public override Image ToolMenuImage => Resources.Delegate_16x;
        public override ToolStripItemDisplayStyle ToolBarDisplayStyle => ToolStripItemDisplayStyle.ImageAndText;

        /// <summary>
        /// These three properties only pass through the Visible flag of their toolbar strip, so
        /// each toolbar can be shown or hidden from outside.
        /// </summary>
        public bool ShowToolbarFilterSort
        {
            get => toolStripFilterSort.Visible;
            set => toolStripFilterSort.Visible = value;
        }
        public bool ShowToolbarTakeDrop
        {
            get => toolStripTakeDrop.Visible;
            set => toolStripTakeDrop.Visible = value;
        }
        public bool ShowToolbarToggleFind
        {
            get => toolStripToggleFind.Visible;
            set => toolStripToggleFind.Visible = value;
        }

        /// <summary>
        /// When false, UpdateWeight returns at once, so weight changes never reach the panel title.
        /// </summary>
        protected bool ShowPlayerWeight { get; set; }

        /// <summary>
        /// Selects which items the panel lists. Player carries a Description so that its title
        /// reads "Inventory".
        /// </summary>
        public enum InventoryTypes
        {
            [Description("Inventory")]
            Player,
            Ground,
            Container,
            Equipment,
        }
        /// <summary>
        /// Setting the type also resets the title to the type's description, which drops any weight
        /// or container-name suffix until the next update.
        /// </summary>
        public InventoryTypes InventoryType
        {
            get => _InventoryType;
            set
            {
                _InventoryType = value;
                Text = _InventoryType.GetDescription();
            }
        }
        private InventoryTypes _InventoryType;

        /// <summary>
        /// Both formatted weights are kept between notifications because Weight and WeightLimit can
        /// change separately and the title needs both. They go back to "0" when the panel is
        /// cleared.
        /// </summary>
        private string _WeightCur = "0";
        private string _WeightMax = "0";

        /// <summary>
        /// Every handler added on Adding must be removed on Removing for the same instance.
        /// Otherwise an instance that has been replaced would keep calling into this panel.
        /// </summary>
        private void GamePanel_GameInstanceChanged(object sender, InstanceChangedEventArgs<Crossfire.GameInstance> e)
        {
            switch (e.Type)
            {
                case ChangeTypes.Adding:
                    // Register with events
                    e.Instance.PlayerManager.DataChanged += this.PlayerManager_DataChanged;
                    e.Instance.ItemManager.DataChanged += ItemManager_DataChanged;
                    e.Instance.ItemManager.ContainerChanged += ItemManager_ContainerChanged;
                    break;

                case ChangeTypes.Removing:
                    // Unregister with events
                    e.Instance.PlayerManager.DataChanged -= PlayerManager_DataChanged;
                    e.Instance.ItemManager.DataChanged -= ItemManager_DataChanged;
                    e.Instance.ItemManager.ContainerChanged -= ItemManager_ContainerChanged;
                    break;
            }

        }
        /// <summary>
        /// Resets the rows, the find text and its history, the stored weights and the title,
        /// whichever ClearTypes flags are passed. Each control change goes through UIThread, as the
        /// data handlers below do.
        /// </summary>
        protected override void ClearGamePanel(ClearTypeFlags ClearTypes)
        {
            // Clear any data

            lbItems.UIThread(() => { lbItems.Items.Clear(); });
            toolStripFind.UIThread(() => { tscbFind.Text = string.Empty; tscbFind.Items.Clear(); });

            _WeightCur = "0";
            _WeightMax = "0";

            // Reset the panel title
            this.UIThread(() => { Text = _InventoryType.GetDescription() ?? ""; });
        }

        public override IEnumerable<Control> DefaultKeyboardHandling => new Control[] { udNrof, toolStripFind };
        protected override IEnumerable<SettingsPage> SettingsPages => new SettingsPage[] { gsInventoryDisplay, gsInventoryItems };

        protected override IEnumerable<SettingsPage> ThemePages => new SettingsPage[] { gsInventoryItemTheme, };

        protected override ToolbarSettingsPage CustomToolbarSettingsPage => new InventoryToolbarSettingsPage();
        /// <summary>
        /// These stay null until the matching settings or theme manager sends Adding, and they are
        /// set back to null on Removing. Code below reads them without null checks.
        /// </summary>
        GameSettingsInventoryDisplay gsInventoryDisplay;
        GameSettingsInventoryItems gsInventoryItems;
        GameSettingsInventoryThemeItems gsInventoryItemTheme;
        #endregion

        // DockContent Methods
        #region  DockContent Methods
        private bool _ignoreDockStateChange = false;
        /// <summary>
        /// When the user hides the container panel while a container is open, the server is sent an
        /// apply for that container so it closes too. This only happens when UseContainerPanel ties
        /// this panel to the open container. The flag check skips the request when the panel is
        /// hiding because the container has already closed.
        /// </summary>
        protected override void OnDockStateChanged(EventArgs e)
        {
            base.OnDockStateChanged(e);
            if (_ignoreDockStateChange)
            {
                return;
            }

            // If we are a Container and are set to only show when containers are open and it's closing - ensure we notify the server to close it
            if (InventoryType == InventoryTypes.Container && gsInventoryDisplay.UseContainerPanel && DockState == WeifenLuo.WinFormsUI.Docking.DockState.Hidden && gameInstance.ItemManager.HasOpenContainer)
            {
                GameInstance.Logger.Debug("Send apply to close the OpenContainer {0}", gameInstance.ItemManager.OpenContainer);
                gameInstance.ClientToServer.SendApply((int)gameInstance.ItemManager.OpenContainer.Tag);
            }
        }
        #endregion


        // Local Methods
        #region Local Methods
        private void LbItems_MouseWheel(object sender, MouseEventArgs e)
        {
            ListBoxMouseWheelScrollHelper.ListBoxMouseWheelScroller(sender, e, gsInventoryDisplay.MouseWheelScrollAmount);
        }
        /// <summary>
        /// Steps the quantity by 1, 10, 25 or 100 depending on Shift and Ctrl, and keeps it within
        /// the control's range. For example, at 60 with Shift+Ctrl held, one notch up gives 160,
        /// and one notch down gives max(0, -40) = 0. Marking the event handled stops the control
        /// from adding its own wheel step on top of this one.
        /// </summary>
        private void UdNrof_MouseWheel(object sender, MouseEventArgs e)
        {
            NumericUpDown c = sender as NumericUpDown;
            if (c == null)
            {
                return;
            }

            // Without HandledMouseEventArgs the control's own step cannot be suppressed, so the
            // handler does nothing rather than step the value twice.
            HandledMouseEventArgs eh = e as HandledMouseEventArgs;
            if (eh == null)
            {
                return;
            }

            eh.Handled = true;

            // Change the scroll amount based on certain modifier keys
            int scrollAmt = 1;
            if (ModifierKeys.HasFlag(Keys.Shift) && ModifierKeys.HasFlag(Keys.Control))
            {
                scrollAmt = 100;
            }
            else if (ModifierKeys.HasFlag(Keys.Control))
            {
                scrollAmt = 25;
            }
            else if (ModifierKeys.HasFlag(Keys.Shift))
            {
                scrollAmt = 10;
            }

            // Scroll the value
            if (e.Delta > 0)
            {
                c.Value = Math.Min(c.Maximum, c.Value + scrollAmt);
            }
            else if (e.Delta < 0)
            {
                c.Value = Math.Max(c.Minimum, c.Value - scrollAmt);
            }
        }
        /// <summary>
        /// Resets the quantity when a double-click lands inside the client rectangle of the
        /// control's second child control. Math.Max keeps the reset at Minimum if Minimum is ever
        /// above zero.
        /// </summary>
        private void UdNrof_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            NumericUpDown c = sender as NumericUpDown;
            if (c == null)
            {
                return;
            }

            // If it's the up/down buttons
            if (c.Controls[1].ClientRectangle.Contains(e.Location))
            {
                // Reset to 0
                c.Value = Math.Max(c.Minimum, 0);
            }
        }
        /// <summary>
        /// Escape hands keyboard focus back to the game, so typing a quantity does not keep hold of
        /// input.
        /// </summary>
        private void UdNrof_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                gameInstance.Refocus();
            }
        }

        /// <summary>
        /// Only Update notifications list which properties changed. Each weight is formatted with
        /// "n0" and the title is rebuilt; for example, 12345 shows as 12,345 under a culture that
        /// groups thousands with commas.
        /// </summary>
        private void PlayerManager_DataChanged(object sender, DataUpdatedEventArgs<CrossfireCore.Managers.PlayerManagement.Player> e)
        {
            // If we are updating data
            if (e.Modification == DataModificationTypes.Update)
            {
                // Extract the data we are interested in
                if (e.WasUpdated("Weight"))
                {
                    // Save the current weight
                    _WeightCur = e.Data.Weight.ToString("n0");
                    // Update the Weight
                    UpdateWeight();
                }
                if (e.WasUpdated("WeightLimit"))
                {
                    // Save the maximum weight
                    _WeightMax = e.Data.WeightLimit.ToString("n0");
                    // Update the Weight
                    UpdateWeight();
                }
            }
        }

        /// <summary>
        /// Produces a title such as "Inventory (12,345/50,000kg)". It uses the type's description
        /// directly, so while ShowPlayerWeight is on, a weight change replaces a container name set
        /// when the container opened.
        /// </summary>
        private void UpdateWeight()
        {
            // If the current weight/max weight should be displayed
            if (!ShowPlayerWeight)
                return;

            // Update the form text with the weight
            this.UIThread(() => { Text = _InventoryType.GetDescription() + " (" + _WeightCur + "/" + _WeightMax + "kg)"; });
        }

        /// <summary>
        /// Inserts one item's tag into the list and returns its row index, or -1 if nothing was
        /// added. Contents of the open container go right after the container's row. Otherwise, on
        /// the Player and Equipment panels with a sort other than Default, the item goes before the
        /// first top-level row that should follow it. Anything else is appended. Callers in this
        /// class check IsItemVisible first and call this through UIThread.
        /// </summary>
        private int AddItemToDisplay(Item item)
        {
            if (item == null)
            {
                return -1;
            }

            // With no game instance or item manager there is nothing to resolve rows against, so
            // nothing is added.
            var ItemManager = gameInstance?.ItemManager;
            if (ItemManager == null)
            {
                return -1;
            }

            // If the item is in an open container
            if (item.IsInContainer && ItemManager.IsItemContainerOpen(item))
            {
                // If this is the containers panel or the option is setup to inline the items, else skip - we show them the conatiner panel
                if (InventoryType != InventoryTypes.Container && !gsInventoryDisplay.InlineContainedItems)
                {
                    return -1;
                }

                // Try open container contents first
                IList<Item> containerItems = ItemManager.OpenContainerItems.ToList();
                // The item's position among the open container's contents sets its offset below
                // the container row. Example: with the container at row 3 and the item second in
                // OpenContainerItems (index 1), it goes to row 3 + 1 + 1 = 5. If the list is not
                // long enough for that index, the item is appended instead.
                int itemIndex = containerItems.IndexOf(item);
                if (itemIndex != -1)
                {
                    // If the container's own row is not listed, the item falls through to the
                    // normal placement below and is not nested.
                    int containerIndex = GetDisplayIndex(ItemManager.OpenContainer);
                    if (containerIndex != -1)
                    {
                        if (containerIndex + 1 + itemIndex < lbItems.Items.Count)
                        {
                            lbItems.Items.Insert(containerIndex + 1 + itemIndex, item.Tag);
                        }
                        else
                        {
                            lbItems.Items.Add(item.Tag);
                        }

                        return containerIndex + itemIndex + 1;
                    }
                }
            }

            // Only sort things on the player
            if (InventoryType == InventoryTypes.Player || InventoryType == InventoryTypes.Equipment)
            {
                // If we are sorting by weight or name
                if (_sortTypes != SortTypes.Default)
                {
                    // Scans linearly for the first top-level row that sorts after the new item.
                    // Contained rows are skipped, so nested items stay under their container.
                    // Example with Name sort: for rows "axe" and "dagger" and a new "bow", "axe"
                    // compares lower and "dagger" higher, so "bow" is inserted at row 1.
                    for (int a = 0; a < lbItems.Items.Count; a++)
                    {
                        // Get the Item Object
                        Item idata = ItemManager.GetItemByTag((uint)lbItems.Items[a]);

                        if (idata != null && idata.IsInContainer == false)
                        {
                            // Each case checks keys in the same order Refilter sorts by: Type then
                            // Name, Name alone, or TotalWeight then Type then Name. Equal keys
                            // never trigger an insert, so a new item lands after the items it ties
                            // with.
                            switch (_sortTypes)
                            {
                                // Sort By Type, Name
                                case SortTypes.Type:
                                    {
                                        // If the type is equal then sort by name
                                        if (idata.ClientType == item.ClientType)
                                        {
                                            // string.Compare returns a positive value when the
                                            // listed row's name sorts after the new item's name,
                                            // and that is the point where the new item is
                                            // inserted.
                                            if (string.Compare(idata.Name, item.Name) > 0)
                                            {
                                                // It's before the item in the list, so insert it immediately before
                                                lbItems.Items.Insert(a, item.Tag);
                                                return a;
                                            }
                                        }
                                        // Else if the client type is greater
                                        else if (idata.ClientType > item.ClientType)
                                        {
                                            // Item should be in front
                                            lbItems.Items.Insert(a, item.Tag);
                                            return a;
                                        }
                                    }
                                    break;

                                // Sort by Name
                                case SortTypes.Name:
                                    {
                                        // Just check the name
                                        if (string.Compare(idata.Name, item.Name) > 0)
                                        {
                                            // It's before the item in the list, so insert it immediately before
                                            lbItems.Items.Insert(a, item.Tag);
                                            return a;
                                        }
                                    }
                                    break;

                                // Sort by Weight, Type, Name
                                case SortTypes.Weight:
                                    {
                                        // If the weight is equal then sort by type
                                        if (idata.TotalWeight == item.TotalWeight)
                                        {
                                            // If the type is equal then sort by name
                                            if (idata.ClientType == item.ClientType)
                                            {
                                                if (string.Compare(idata.Name, item.Name) > 0)
                                                {
                                                    // It's before the item in the list, so insert it immediately before
                                                    lbItems.Items.Insert(a, item.Tag);
                                                    return a;
                                                }
                                            }
                                            // Else if the client type is greater
                                            else if (idata.ClientType > item.ClientType)
                                            {
                                                // Item should be in front
                                                lbItems.Items.Insert(a, item.Tag);
                                                return a;
                                            }
                                        }
                                        // Else if the weight is greater
                                        else if (idata.TotalWeight > item.TotalWeight)
                                        {
                                            // Item should be infront
                                            lbItems.Items.Insert(a, item.Tag);
                                            return a;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            // Default to adding to end of the list
            lbItems.Items.Add(item.Tag);
            // Reached for the Default sort, for panels other than Player and Equipment, and when
            // no row sorts after the item.
            return lbItems.Items.Count - 1;
        }
        /// <summary>
        /// Finds the row by tag, so nothing happens for an item that is not listed.
        /// </summary>
        private void RemoveItemFromDisplay(Item item)
        {
            int displayIndex = GetDisplayIndex(item);
            if (displayIndex != -1)
            {
                lbItems.Items.RemoveAt(displayIndex);
            }
        }
        /// <summary>
        /// Finds the row holding the item's tag by copying every row into a list, so each call
        /// takes time in proportion to the list length. A null item gives -1.
        /// </summary>
        private int GetDisplayIndex(Item item)
        {
            if (item != null)
            {
                List<uint> items = lbItems.Items.Cast<uint>().ToList();

                return items.FindIndex(x => x == item.Tag);
            }
            return -1;
        }
        /// <summary>
        /// Action callbacks receive the row value. It is unboxed as uint and resolved, and the
        /// result is null when there is no game instance or the tag is unknown.
        /// </summary>
        private Item GetItemFromListBoxTag(object lbItemTag)
        {
            uint tag = (uint)lbItemTag;
            return gameInstance?.ItemManager?.GetItemByTag(tag);
        }

        /// <summary>
        /// Applies item manager changes to the list. Add and Remove only touch rows for items this
        /// panel shows. Update checks visibility again when Flags or Location changed, because an
        /// item that moves or is applied can enter or leave this panel; otherwise it only repaints.
        /// The manager's BeginUpdate and EndUpdate are passed to the updater so bursts of changes
        /// can be grouped.
        /// </summary>
        private void ItemManager_DataChanged(object sender, DataUpdatedEventArgs<Item> e)
        {
            // Item data has been updated
            switch (e.Modification)
            {
                // Data Added
                case DataModificationTypes.Add:
                    if (!IsItemVisible(e.Data))
                    {
                        return;
                    }

                    lbItemsUpdater.NotifyUpdate();
                    // The visibility check runs before marshalling. Only the list change itself
                    // goes through UIThread.
                    lbItems.UIThread(() => AddItemToDisplay(e.Data));
                    break;

                // Data Removed
                case DataModificationTypes.Remove:
                    // The row index is found before marshalling, and the removal on the UI thread
                    // uses that index.
                    int removeIndex = GetDisplayIndex(e.Data);
                    if (removeIndex == -1)
                    {
                        return;
                    }

                    lbItemsUpdater.NotifyUpdate();
                    lbItems.UIThread(() => lbItems.Items.RemoveAt(removeIndex));
                    break;

                // Data Updated
                case DataModificationTypes.Update:
                    bool itemVisible = IsItemVisible(e.Data);
                    //Check if visability state changed in case item moved or change active state (getting close/opened/...) 
                    if ((e.WasUpdated("Flags") || e.WasUpdated("Location")) && ((GetDisplayIndex(e.Data) == -1) == itemVisible))
                    {
                        lbItemsUpdater.NotifyUpdate();
                        lbItems.UIThread(() =>
                        {
                            if (itemVisible)
                            {
                                AddItemToDisplay(e.Data);
                            }
                            else
                            {
                                RemoveItemFromDisplay(e.Data);
                            }
                        });
                        return;
                    }

                    // The item was either visible and is still visible or not visible and still isn't visible
                    if (!itemVisible)
                    {
                        return;
                    }

                    // NotifyUpdate is called before each list change. When the updater reports a
                    // batch in progress, the immediate Invalidate is skipped.
                    lbItemsUpdater.NotifyUpdate();
                    if (lbItemsUpdater.Updating)
                    {
                        return;
                    }

                    lbItems.Invalidate();
                    break;

                // Data Cleared
                case DataModificationTypes.Clear:
                    lbItems.UIThread(() => lbItems.Items.Clear());
                    break;
                // The manager's batch markers go to the updater, which was built with BeginUpdate
                // and EndUpdate callbacks on lbItems.
                case DataModificationTypes.BeginUpdate:
                    lbItemsUpdater.BeginUpdate();
                    break;

                case DataModificationTypes.EndUpdate:
                    lbItemsUpdater.EndUpdate();
                    break;
            }
        }
        /// <summary>
        /// Reacts to the open container opening or closing. On Open, only the container panel acts,
        /// and only when UseContainerPanel is on: it retitles and shows itself. On Close, every
        /// panel removes the contained rows it lists, and the container panel then hides itself.
        /// </summary>
        private void ItemManager_ContainerChanged(object sender, ContainerModifiedEventArgs e)
        {
            switch (e.Modification)
            {
                // Extend the "View as Panel" function to show/hide the container itself automatically
                //   Users can disable this and do things manually if they prefer
                case ContainerModifiedEventArgs.ModificationTypes.Open:
                    if (InventoryType == InventoryTypes.Container && gsInventoryDisplay.UseContainerPanel)
                    {
                        this.UIThread(() =>
                        {
                            // The title is the type's description followed by the container's
                            // name. Ampersands are doubled so they show as text and are not taken
                            // as mnemonic markers.
                            Text = string.Format("{0}: {1}", InventoryType.GetDescription(), e.Item.NameCase).Replace("&", "&&");
                            Show();
                        });
                    }
                    break;

                case ContainerModifiedEventArgs.ModificationTypes.Close:
                    // Remove all items
                    lbItems.UIThread(() =>
                    {
                        lbItems.BeginUpdate();
                        // Rows are removed one by one by tag inside a BeginUpdate/EndUpdate pair,
                        // so the list repaints once at the end.
                        foreach (Item item in gameInstance.ItemManager.OpenContainerItems)
                        {
                            RemoveItemFromDisplay(item);
                        }

                        lbItems.EndUpdate();
                    });

                    if (InventoryType == InventoryTypes.Container && gsInventoryDisplay.UseContainerPanel)
                    {
                        this.UIThread(() =>
                        {
                            Text = InventoryType.GetDescription();
                            // Hide changes the dock state, and OnDockStateChanged would otherwise
                            // send another apply for the container that is closing. The flag is
                            // set only around the Hide call.
                            _ignoreDockStateChange = true;
                            Hide();
                            _ignoreDockStateChange = false;
                        });
                    }
                    break;
            }
        }
        // Format the const if needed and display the item name
        private string GetFormattedItemName(Item item)
        {
            // The default text is NameCase for one item, or NumberOfInWords plus NamePluralCase
            // otherwise. A non-blank ItemNameFormat or ItemPluralFormat replaces it through
            // string.Format over item.FormatArgs; on a FormatException the error is logged and the
            // default text is kept. An item with NumberOf 0 gets the plural default and neither
            // format.
            if (item == null)
            {
                return string.Empty;
            }

            string formattedItemName = item.NumberOf == 1 ? item.NameCase : item.NumberOfInWords + " " + item.NamePluralCase;
            object[] formatArgs = item.FormatArgs;
            if (item.NumberOf == 1 && !string.IsNullOrWhiteSpace(gsInventoryItems.ItemNameFormat))
            {
                try
                {
                    formattedItemName = string.Format(gsInventoryItems.ItemNameFormat, formatArgs);
                }
                catch (FormatException)
                {
                    GameInstance.Logger.Error("Invalid ItemNameFormat");
                }
            }
            if (item.NumberOf > 1 && !string.IsNullOrWhiteSpace(gsInventoryItems.ItemPluralFormat))
            {
                try
                {
                    formattedItemName = string.Format(gsInventoryItems.ItemPluralFormat, formatArgs);
                }
                catch (FormatException)
                {
                    GameInstance.Logger.Error("Invalid ItemNameFormat");
                }
            }
            return formattedItemName;
        }

        /// <summary>
        /// Draws one row in this order: background, find highlight, the item face with status
        /// overlays, the name, and then the optional weight and flags text. These sit in rectangles
        /// cut from the row according to DisplaySize. A row whose tag no longer resolves is left
        /// unpainted.
        /// </summary>
        private void lbItems_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index == -1)
            {
                return;
            }

            // Get the item for the current row
            ListBox lb = sender as ListBox;
            Item item = gameInstance?.ItemManager?.GetItemByTag((uint)lb.Items[e.Index]);
            if (item == null)
            {
                return;
            }

            // Create the formatted strings
            string itemName = GetFormattedItemName(item);
            // These are the defaults before user formats are applied. Weight shows two decimals,
            // so 1.5 shows as "1.50 kg", and flags appear in brackets only when FlagsNoPick is
            // non-zero. A non-blank WeightFormat or FlagsFormat replaces them using FormatArgs; a
            // bad format is logged and the default is kept.
            string weight = item.HasWeight ? string.Format("{0:n2} kg", item.TotalWeight) : string.Empty;
            string flags = item.FlagsNoPick != 0 ? string.Format("[ {0} ]", item.FlagsNoPick) : string.Empty;
            object[] formatArgs = item.FormatArgs;
            if (!string.IsNullOrWhiteSpace(gsInventoryItems.WeightFormat))
            {
                try
                {
                    weight = string.Format(gsInventoryItems.WeightFormat, formatArgs);
                }
                catch (FormatException)
                {
                    GameInstance.Logger.Error("Invalid WeightFormat");
                }
            }
            if (!string.IsNullOrWhiteSpace(gsInventoryItems.FlagsFormat))
            {
                try
                {
                    flags = string.Format(gsInventoryItems.FlagsFormat, formatArgs);
                }
                catch (FormatException)
                {
                    GameInstance.Logger.Error("Invalid FlagsFormat");
                }
            }

            // Setup the display properties - pad weight and flags
            const int weightWidth = 65;
            const int padding = 10;
            Rectangle textRect = e.Bounds;

            // Do some adjustments to text offsets
            int DisplayPixelSize = (int)gsInventoryItems.DisplaySize;
            // Outside the container panel, rows for items inside a container are indented by half
            // the display size, 16 pixels at size 32, so they show as nested under their
            // container's row.
            if (item.IsInContainer && InventoryType != InventoryTypes.Container)
            {
                textRect.Shrink(DisplayPixelSize / 2, 0, 0, 0);
            }


            // Take a Rectangle for the images
            Rectangle imageRect = textRect.SliceLeft(
                // Add a bit more width for alignment purposes
                (int)(DisplayPixelSize * 1.25),
                out textRect
            );

            // By this point an image column 1.25 times the display size wide (40 pixels at size
            // 32) has been cut from the left, and textRect holds the rest. weightRect and
            // flagsRect stay empty unless the layout below assigns them, and empty rectangles are
            // not drawn.
            Rectangle weightRect = Rectangle.Empty;
            Rectangle flagsRect = Rectangle.Empty;

            // Each extra text gets space only when its setting is on and its formatted text is not
            // blank.
            bool useWeight = gsInventoryItems.DisplayWeight && !string.IsNullOrWhiteSpace(weight);
            bool useFlags = gsInventoryItems.DisplayFlags && !string.IsNullOrWhiteSpace(flags);

            // At sizes 16 and 24 only the weight fits, in a 65-pixel strip on the right, and flags
            // are never drawn. At 32, 48 and 64 a bottom band is split off: 50% of the text height
            // at 32 and 35% otherwise. Flags fill that band after a 10-pixel left pad, with the
            // weight in its rightmost 65 pixels; when flags are off, the weight takes the whole
            // band. Example at size 32: the name keeps the top 16 pixels and the extras use the
            // bottom 16.
            switch (gsInventoryItems.DisplaySize)
            {
                case GameSettings.RowDisplayHeights._16:
                case GameSettings.RowDisplayHeights._24:
                    if (useWeight)
                    {
                        weightRect = textRect.SliceRight(
                            weightWidth,
                            out textRect
                        );
                    }
                    break;
                case GameSettings.RowDisplayHeights._32:
                case GameSettings.RowDisplayHeights._48:
                case GameSettings.RowDisplayHeights._64:
                    float splitPercentage = 0.35f;
                    if (gsInventoryItems.DisplaySize == GameSettings.RowDisplayHeights._32)
                    {
                        splitPercentage = 0.5f;
                    }

                    if (useFlags)
                    {
                        flagsRect = textRect.SliceBottomPercent(
                            splitPercentage,
                            out textRect
                        );

                        flagsRect.Shrink(padding, 0, 0, 0);

                        if (useWeight)
                        {
                            weightRect = flagsRect.SliceRight(
                                weightWidth,
                                out flagsRect
                            );
                        }
                    }
                    else if (useWeight)
                    {
                        weightRect = textRect.SliceBottomPercent(
                            splitPercentage,
                            out textRect
                        );
                    }
                    break;
            }

            // Attempt to draw the theme background
            GameSettingsThemeWindowHelper.DrawThemedBackground(gsThemeWindow, lb, e);

            // Highlight rows matching the find text
            if (CheckFindMatch(itemName))
            {
                // A row whose formatted name matches the find text is filled with the theme's
                // highlight colour over its full bounds. This is drawn after the themed background
                // and before the face and text.
                using (SolidBrush sb = new SolidBrush(gsThemeWindow.HighlightBackgroundColour))
                {
                    e.Graphics.FillRectangle(sb, e.Bounds);
                }
            }

            // Get the Face of the item and draw it
            Image face = gameInstance.FaceManager.GetFace(item.Face, null, true);
            // The face is scaled to fit the image column, keeping its aspect ratio, and aligned
            // middle-left. When no face is returned, the overlays are skipped as well.
            if (face != null)
            {
                // Calculate what we actually have to draw
                Rectangle imageDraw = new Rectangle(Point.Empty, face.Size).ScaleAspect(imageRect);
                imageDraw = imageDraw.AlignInside(imageRect, ContentAlignment.MiddleLeft);

                // Draw the face
                e.Graphics.DrawImage(face, imageDraw);

                // Additional overlays
                if (item.IsApplied && gsInventoryItemTheme.AppliedItemOverlay)
                {
                    // Each overlay covers a quarter of the face. Applied is bottom-right. Cursed
                    // or damned (otherwise magic) is top-right, and unidentified is drawn over
                    // that same corner. Locked is bottom-left and unpaid is top-left. Example: a
                    // 32 x 32 face at (8, 0) puts the applied hand at (24, 16), sized 16 x 16.
                    Bitmap appliedImage = Resources.hand;
                    Rectangle overlayDraw = new Rectangle(imageDraw.X + (imageDraw.Width / 2), imageDraw.Y + (imageDraw.Height / 2), imageDraw.Width / 2, imageDraw.Height / 2);

                    e.Graphics.DrawImage(appliedImage, overlayDraw);
                }

                // Cursed Item or Damned Item
                if ((item.IsCursed && gsInventoryItemTheme.CursedItemOverlay) ||
                    (item.IsDamned && gsInventoryItemTheme.DamnedItemOverlay))
                {
                    Bitmap overlay = Resources.skull;
                    Rectangle overlayDraw = new Rectangle(imageDraw.X + (imageDraw.Width / 2), imageDraw.Y, imageDraw.Width / 2, imageDraw.Height / 2);

                    e.Graphics.DrawImage(overlay, overlayDraw);
                }
                // Magic Item
                else if (item.IsMagic && gsInventoryItemTheme.MagicItemOverlay)
                {
                    Bitmap overlay = Resources.magic;
                    Rectangle overlayDraw = new Rectangle(imageDraw.X + (imageDraw.Width / 2), imageDraw.Y, imageDraw.Width / 2, imageDraw.Height / 2);

                    e.Graphics.DrawImage(overlay, overlayDraw);
                }

                if (item.IsUnidentified && gsInventoryItemTheme.UnidentifiedItemOverlay)
                {
                    Bitmap unidentifiedImage = Resources.unidentified;
                    Rectangle unidentifiedDraw = new Rectangle(imageDraw.X + (imageDraw.Width / 2), imageDraw.Y, imageDraw.Width / 2, imageDraw.Height / 2);

                    e.Graphics.DrawImage(unidentifiedImage, unidentifiedDraw);
                }

                if (item.IsLocked && gsInventoryItemTheme.LockedItemOverlay)
                {
                    Bitmap lockImage = Resources.locked;
                    Rectangle lockDraw = new Rectangle(imageDraw.X, imageDraw.Y + (imageDraw.Height / 2), imageDraw.Width / 2, imageDraw.Height / 2);

                    e.Graphics.DrawImage(lockImage, lockDraw);
                }

                if (item.IsUnpaid && gsInventoryItemTheme.UnpaidItemOverlay)
                {
                    Bitmap unpaidImage = Resources.coin;
                    Rectangle unpaidDraw = new Rectangle(imageDraw.X, imageDraw.Y, imageDraw.Width / 2, imageDraw.Height / 2);

                    e.Graphics.DrawImage(unpaidImage, unpaidDraw);
                }
            }

            // Get the text forecolor
            Color fcClr = GameSettingsThemeWindowHelper.GetThemedForegroundColour(gsThemeWindow, lb, e);

            // The text colour follows a fixed priority: unpaid, open, applied, blessed, cursed,
            // damned, magic, unidentified, locked, read, untakeable. The first state that is set
            // and has a theme colour other than Transparent wins; Transparent means no colour is
            // set. If none applies, the theme foreground is used. Font styles, by contrast, are
            // combined from every matching state.
            FontStyle style = FontStyle.Regular;
            Color itemForeColor = fcClr;
            // Set the text color
            if (item.IsUnpaid && gsInventoryItemTheme.UnpaidItemForeColor != Color.Transparent)
            {
                itemForeColor = gsInventoryItemTheme.UnpaidItemForeColor;
            }
            else if (item.IsOpen && gsInventoryItemTheme.OpenItemForeColor != Color.Transparent)
            {
                itemForeColor = gsInventoryItemTheme.OpenItemForeColor;
            }
            else if (item.IsApplied && gsInventoryItemTheme.AppliedItemForeColor != Color.Transparent)
            {
                itemForeColor = gsInventoryItemTheme.AppliedItemForeColor;
            }
            else if (item.IsBlessed && gsInventoryItemTheme.BlessedItemForeColor != Color.Transparent)
            {
                itemForeColor = gsInventoryItemTheme.BlessedItemForeColor;
            }
            else if (item.IsCursed && gsInventoryItemTheme.CursedItemForeColor != Color.Transparent)
            {
                itemForeColor = gsInventoryItemTheme.CursedItemForeColor;
            }
            else if (item.IsDamned && gsInventoryItemTheme.DamnedItemForeColor != Color.Transparent)
            {
                itemForeColor = gsInventoryItemTheme.DamnedItemForeColor;
            }
            else if (item.IsMagic && gsInventoryItemTheme.MagicItemForeColor != Color.Transparent)
            {
                itemForeColor = gsInventoryItemTheme.MagicItemForeColor;
            }
            else if (item.IsUnidentified && gsInventoryItemTheme.UnidentifiedItemForeColor != Color.Transparent)
            {
                itemForeColor = gsInventoryItemTheme.UnidentifiedItemForeColor;
            }
            else if (item.IsLocked && gsInventoryItemTheme.LockedItemForeColor != Color.Transparent)
            {
                itemForeColor = gsInventoryItemTheme.LockedItemForeColor;
            }
            else if (item.IsRead && gsInventoryItemTheme.ReadItemForeColor != Color.Transparent)
            {
                itemForeColor = gsInventoryItemTheme.ReadItemForeColor;
            }
            else if (item.IsNoPick && gsInventoryItemTheme.UntakeableItemForeColor != Color.Transparent)
            {
                itemForeColor = gsInventoryItemTheme.UntakeableItemForeColor;
            }
            // Apply Highlight Styles
            if (item.IsApplied) { style |= gsInventoryItemTheme.AppliedItemFontStyle; }
            if (item.IsBlessed) { style |= gsInventoryItemTheme.BlessedItemFontStyle; }
            if (item.IsCursed) { style |= gsInventoryItemTheme.CursedItemFontStyle; }
            if (item.IsDamned) { style |= gsInventoryItemTheme.DamnedItemFontStyle; }
            if (item.IsLocked) { style |= gsInventoryItemTheme.LockedItemFontStyle; }
            if (item.IsMagic) { style |= gsInventoryItemTheme.MagicItemFontStyle; }
            if (item.IsOpen) { style |= gsInventoryItemTheme.OpenItemFontStyle; }
            if (item.IsRead) { style |= gsInventoryItemTheme.ReadItemFontStyle; }
            if (item.IsUnidentified) { style |= gsInventoryItemTheme.UnidentifiedItemFontStyle; }
            if (item.IsUnpaid) { style |= gsInventoryItemTheme.UnpaidItemFontStyle; }
            if (item.IsNoPick) { style |= gsInventoryItemTheme.UntakeableItemFontStyle; }

            // Apply Formatting
            try
            {
                // Each matching state wraps the name in its format, in the order listed, so the
                // formats nest. With applied "{0} (worn)" and magic "*{0}*", the name "ring"
                // becomes "*ring (worn)*". A FormatException stops the remaining formats but keeps
                // the text built so far.
                if (item.IsApplied && !string.IsNullOrWhiteSpace(gsInventoryItemTheme.AppliedItemTextFormat))
                {
                    itemName = string.Format(gsInventoryItemTheme.AppliedItemTextFormat, itemName);
                }
                if (item.IsBlessed && !string.IsNullOrWhiteSpace(gsInventoryItemTheme.BlessedItemTextFormat))
                {
                    itemName = string.Format(gsInventoryItemTheme.BlessedItemTextFormat, itemName);
                }
                if (item.IsCursed && !string.IsNullOrWhiteSpace(gsInventoryItemTheme.CursedItemTextFormat))
                {
                    itemName = string.Format(gsInventoryItemTheme.CursedItemTextFormat, itemName);
                }
                if (item.IsDamned && !string.IsNullOrWhiteSpace(gsInventoryItemTheme.DamnedItemTextFormat))
                {
                    itemName = string.Format(gsInventoryItemTheme.DamnedItemTextFormat, itemName);
                }
                if (item.IsLocked && !string.IsNullOrWhiteSpace(gsInventoryItemTheme.LockedItemTextFormat))
                {
                    itemName = string.Format(gsInventoryItemTheme.LockedItemTextFormat, itemName);
                }
                if (item.IsMagic && !string.IsNullOrWhiteSpace(gsInventoryItemTheme.MagicItemTextFormat))
                {
                    itemName = string.Format(gsInventoryItemTheme.MagicItemTextFormat, itemName);
                }
                if (item.IsOpen && !string.IsNullOrWhiteSpace(gsInventoryItemTheme.OpenItemTextFormat))
                {
                    itemName = string.Format(gsInventoryItemTheme.OpenItemTextFormat, itemName);
                }
                if (item.IsRead && !string.IsNullOrWhiteSpace(gsInventoryItemTheme.ReadItemTextFormat))
                {
                    itemName = string.Format(gsInventoryItemTheme.ReadItemTextFormat, itemName);
                }
                if (item.IsUnidentified && !string.IsNullOrWhiteSpace(gsInventoryItemTheme.UnidentifiedItemTextFormat))
                {
                    itemName = string.Format(gsInventoryItemTheme.UnidentifiedItemTextFormat, itemName);
                }
                if (item.IsUnpaid && !string.IsNullOrWhiteSpace(gsInventoryItemTheme.UnpaidItemTextFormat))
                {
                    itemName = string.Format(gsInventoryItemTheme.UnpaidItemTextFormat, itemName);
                }
                if (item.IsNoPick && !string.IsNullOrWhiteSpace(gsInventoryItemTheme.UntakeableItemTextFormat))
                {
                    itemName = string.Format(gsInventoryItemTheme.UntakeableItemTextFormat, itemName);
                }
            }
            catch (FormatException)
            {
                GameInstance.Logger.Error("Invalid TextFormat");
            }

            // HotkeyPrefix None draws ampersands in names as they are. The name uses ellipsis
            // trimming and a font one point larger than the list font, in the combined style.
            // Weight and flags are right-aligned in the secondary font and colour, with plain
            // character trimming.
            using (StringFormat fmt = new StringFormat())
            {
                fmt.Alignment = StringAlignment.Near;
                fmt.LineAlignment = StringAlignment.Center;
                fmt.FormatFlags = StringFormatFlags.NoClip;
                fmt.Trimming = StringTrimming.EllipsisCharacter;
                fmt.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;

                using (Font font = new Font(e.Font.FontFamily, e.Font.Size + 1, style))
                {
                    // Draw the name of the object
                    e.DrawString(itemName.Trim(), textRect, font, itemForeColor, fmt);
                }

                fmt.Trimming = StringTrimming.Character;

                // Right aligned - Weight
                if (weightRect != Rectangle.Empty)
                {
                    fmt.Alignment = StringAlignment.Far;
                    e.DrawString(weight.Trim(), weightRect, gsThemeWindow.SecondaryFont, gsThemeWindow.SecondaryForegroundColour, fmt);
                }

                // Right aligned - Flags
                if (flagsRect != Rectangle.Empty)
                {
                    fmt.Alignment = StringAlignment.Far;
                    e.DrawString(flags.Trim(), flagsRect, gsThemeWindow.SecondaryFont, gsThemeWindow.SecondaryForegroundColour, fmt);
                }
            }
        }
        /// <summary>
        /// Repaints every row on resize, since the right-aligned weight and flags areas depend on
        /// the row width.
        /// </summary>
        private void GamePanelInventory_SizeChanged(object sender, EventArgs e)
        {
            lbItems.Refresh();
        }
        #endregion

        // Item Commands
        #region  Item Commands
        private void takeItem(Item item, int itemCount)
        {
            // Moves an item to the player unless it is locked and not inside a container, so a
            // locked item can still be taken out of a container. A refusal posts a client error
            // message and sends nothing.
            if (item == null)
            {
                return;
            }

            if (gameInstance?.ItemManager == null)
            {
                return;
            }

            // Trying to take a locked item?
            if (item.IsLocked && !item.IsInContainer)
            {
                gameInstance.MessageManager?.AddClientMessage(string.Format("{0} is locked, cannot take", item.NameCase), MsgSubTypeClient.Error);
                return;
            }

            gameInstance.ItemManager.MoveItemToPlayer(item, itemCount);
        }
        /// <summary>
        /// Refuses locked items and items that are not on the player. A top-level item goes into
        /// the open container when there is one, otherwise to the ground. An item already inside a
        /// container always goes to the ground.
        /// </summary>
        private void dropItem(Item item, int itemCount)
        {
            if (item == null || gameInstance?.ItemManager == null)
            {
                return;
            }

            if (item.IsLocked)
            {
                gameInstance.MessageManager?.AddClientMessage(string.Format("{0} is locked, cannot drop", item.NameCase), MsgSubTypeClient.Error);
                return;
            }

            // Make sure the item is on the player
            if (item.Location != ItemLocations.Inventory)
            {
                gameInstance.MessageManager?.AddClientMessage(string.Format("{0} is not on player, cannot drop", item.NameCase), MsgSubTypeClient.Error);
                return;
            }

            // If it's not in the container, we have a container open, put it in the open container (consistency with other actions)
            if (!item.IsInContainer && gameInstance.ItemManager.HasOpenContainer)
            {
                gameInstance.ItemManager.MoveItemToOpenContainer(item, itemCount);
            }
            else
            {
                gameInstance.ItemManager.MoveItemToGround(item, itemCount);
            }
        }
        /// <summary>
        /// Combined take/drop action. A ground item is taken. On the player, the open container
        /// itself is dropped, an item inside an open container is taken out to the player, and any
        /// other top-level item goes into the open container or, with none open, onto the ground.
        /// An item inside a container that is not open is left alone.
        /// </summary>
        private void takedropItem(Item item, int itemCount)
        {
            if (item == null || gameInstance?.ItemManager == null)
            {
                return;
            }

            // Attempting to take a locked item?
            if (item.IsLocked && !item.IsOnGround)
            {
                gameInstance.MessageManager?.AddClientMessage(string.Format("{0} is locked, cannot drop", item.NameCase), MsgSubTypeClient.Error);
                return;
            }

            // Only the Ground and Inventory locations act; any other location sends no request.
            switch (item.Location)
            {
                // Item is on the ground
                case ItemLocations.Ground:
                    gameInstance.ItemManager.MoveItemToPlayer(item, itemCount);
                    break;

                // Item is on the player
                case ItemLocations.Inventory:
                    {
                        // If the item is open
                        if (gameInstance.ItemManager.OpenContainer == item)
                        {
                            // Put it on the ground
                            gameInstance.ItemManager.MoveItemToGround(item, itemCount);
                        }
                        // If the item is inside an open container
                        else if (gameInstance.ItemManager.IsItemContainerOpen(item))
                        {
                            gameInstance.ItemManager.MoveItemToPlayer(item, itemCount);
                        }
                        // Only take/drop "top level" items
                        else if (!item.IsInContainer)
                        {
                            // Move the item
                            //    If container is open:   put in container
                            //    else:                   drop
                            if (gameInstance.ItemManager.HasOpenContainer)
                            {
                                // Stop them moving locked items into open bags
                                if (item.IsLocked)
                                {
                                    gameInstance.MessageManager?.AddClientMessage(string.Format("{0} is locked, cannot take", item.NameCase), MsgSubTypeClient.Error);
                                }
                                else
                                {
                                    gameInstance.ItemManager.MoveItemToOpenContainer(item, itemCount);
                                }
                            }
                            else
                            {
                                gameInstance.ItemManager.MoveItemToGround(item, itemCount);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Only accepts items whose Location is Ground. A loose ground item is refused while the
        /// open container is itself on the ground, and the user is told to close it first.
        /// </summary>
        private void pickupItemFromGround(Item item, int itemCount)
        {
            if (item == null || gameInstance?.ItemManager == null)
            {
                return;
            }

            // Check the item is in the correct location
            if (item.Location != ItemLocations.Ground)
            {
                gameInstance.MessageManager?.AddClientMessage(string.Format("Item is not on the ground or in a ground container"), MsgSubTypeClient.Error);
                return;
            }

            // If we have an open container - check it's not the opencontainer (server doesn't like attempting to take it out of itself when we crossover)
            if (item.IsOnGround && gameInstance.ItemManager.HasOpenContainer && gameInstance.ItemManager.OpenContainer.IsOnGround)
            {
                gameInstance.MessageManager?.AddClientMessage(string.Format("Need to close '{0}' on the ground first", gameInstance.ItemManager.OpenContainer.Name), MsgSubTypeClient.Error);
                return;
            }

            // Go for it
            gameInstance.ItemManager.MoveItemToPlayer(item, itemCount);
        }
        /// <summary>
        /// The checks run in this order: already on the ground, an open container on the player,
        /// then lock state. When the open container is on the ground and the item is on the player,
        /// a reminder to reopen it is posted but the method does not return there.
        /// </summary>
        private void putItemOnGround(Item item, int itemCount)
        {
            if (item == null || gameInstance?.ItemManager == null)
            {
                return;
            }

            // If it's already on the ground
            if (item.IsOnGround)
            {
                gameInstance.MessageManager?.AddClientMessage(string.Format("{0} is already on the ground", item.NameCase), MsgSubTypeClient.Error);
                return;
            }

            // If it's an open container and it's on the player
            if (item.Location == ItemLocations.Inventory && item.IsOpen)
            {
                // If it's an open container and it's on the player
                gameInstance.MessageManager?.AddClientMessage(string.Format("Need to close '{0}' before putting on ground", gameInstance.ItemManager.OpenContainer.Name), MsgSubTypeClient.Error);
                return;
            }

            // Check it's not in an open container on the ground
            if (item.Location == ItemLocations.Inventory && gameInstance.ItemManager.HasOpenContainer && gameInstance.ItemManager.OpenContainer.Location == ItemLocations.Ground)
            {
                gameInstance.MessageManager?.AddClientMessage(string.Format("Need to reopen '{0}' to refresh contained items after dropping '{1}' on ground", gameInstance.ItemManager.OpenContainer.Name, item.Name), MsgSubTypeClient.Error);
            }

            if (item.IsLocked)
            {
                gameInstance.MessageManager?.AddClientMessage(string.Format("{0} is locked, cannot put on ground", item.NameCase), MsgSubTypeClient.Error);
                return;
            }

            // Go for it
            gameInstance.ItemManager.MoveItemToGround(item, itemCount);
        }

        /// <summary>
        /// Needs an open container, an item not already inside it, and an item that is not locked.
        /// </summary>
        private void putItemInOpenContainer(Item item, int itemCount)
        {
            if (item == null || gameInstance?.ItemManager == null)
            {
                return;
            }

            // We have no open container to put items in
            if (!gameInstance.ItemManager.HasOpenContainer)
            {
                gameInstance.MessageManager?.AddClientMessage(string.Format("No container is open"), MsgSubTypeClient.Error);
                return;
            }

            // Check it's not already open
            if (gameInstance.ItemManager.IsItemContainerOpen(item))
            {
                gameInstance.MessageManager?.AddClientMessage(string.Format("{0} is already in {1}", item.NameCase, gameInstance.ItemManager.OpenContainer.NameCase), MsgSubTypeClient.Error);
                return;
            }

            // Locked items?
            if (item.IsLocked)
            {
                gameInstance.MessageManager?.AddClientMessage(string.Format("{0} is locked, cannot take", item.NameCase), MsgSubTypeClient.Error);
                return;
            }

            // Go for it
            gameInstance.ItemManager.MoveItemToOpenContainer(item, itemCount);
        }
        /// <summary>
        /// Items are sent to the ground or to the player according to their Location, so contents
        /// leave the container on the side where the container is.
        /// </summary>
        private void takeItemOutOfOpenContainer(Item item, int itemCount)
        {
            if (item == null || gameInstance?.ItemManager == null)
            {
                return;
            }

            // We have no open container to retrieve items from
            if (!gameInstance.ItemManager.HasOpenContainer)
            {
                gameInstance.MessageManager?.AddClientMessage(string.Format("No container is open"), MsgSubTypeClient.Error);
                return;
            }

            // Check it's not already open
            if (!gameInstance.ItemManager.IsItemContainerOpen(item))
            {
                gameInstance.MessageManager?.AddClientMessage(string.Format("{0} is not in an open container", item.NameCase), MsgSubTypeClient.Error);
            }

            // Move the item to the appropriate location
            switch (item.Location)
            {
                case ItemLocations.Ground:
                    gameInstance.ItemManager.MoveItemToGround(item, itemCount);
                    break;

                case ItemLocations.Inventory:
                    gameInstance.ItemManager.MoveItemToPlayer(item, itemCount);
                    break;
            }
        }
        /// <summary>
        /// Stores or retrieves in one action: an item already in the open container is taken out,
        /// and any other item is put in. Both paths need an open container, which is checked here
        /// first.
        /// </summary>
        private void toggleItemOpenContainer(Item item, int itemCount)
        {
            if (item == null || gameInstance?.ItemManager == null)
            {
                return;
            }

            if (!gameInstance.ItemManager.HasOpenContainer)
            {
                gameInstance.MessageManager?.AddClientMessage(string.Format("No container is open"), MsgSubTypeClient.Error);
                return;
            }

            if (gameInstance.ItemManager.IsItemContainerOpen(item))
            {
                takeItemOutOfOpenContainer(item, itemCount);
            }
            else
            {
                putItemInOpenContainer(item, itemCount);
            }
        }

        #endregion

        // Context Menu Action Helper
        #region Context Menu Action Helper

        private int _examineActionID = -1;
        /// <summary>
        /// IDs of the actions whose shortcuts change with AlternateMouseBindings. Each is -1 until
        /// SetupActions records it.
        /// </summary>
        private int _takedropActionID = -1;
        private int _pickUpActionID = -1;
        private int _putGroundActionID = -1;
        private int _toggleContainerActionID = -1;
        /// <summary>
        /// Registers every context-menu action in menu order, with separators between groups.
        /// Callbacks receive the row value, a boxed uint tag. Single-step moves use the quantity
        /// box value, the [X] variants prompt for a count, and blank or non-numeric input cancels
        /// without a message.
        /// </summary>
        private void SetupActions()
        {
            int actionId;

            // Apply / Use Item
            actionId = _listBoxActionHelper.AddAction("Apply / Use Item", null, (lbItemTag) =>
            {
                uint tag = (uint)lbItemTag;
                // Apply and Examine send the tag straight to the server without looking up the
                // item first.
                gameInstance?.ClientToServer?.SendApply((int)tag);
            }, ActionShortcuts.Enter);
            _listBoxActionHelper.SetTooltip(actionId, "Ready/Wield/Wear/Activate/Open/Close/Use/Read/Eat");
            _listBoxActionHelper.AddSeparator();


            // Examine Item
            _examineActionID = _listBoxActionHelper.AddAction("Examine Item", Resources.Zoom, (lbItemTag) =>
            {
                uint tag = (uint)lbItemTag;
                gameInstance?.ClientToServer?.SendExamine((int)tag);
            }, ActionShortcuts.Ctrl_2);
            _listBoxActionHelper.AddSeparator();

            //Pickup Item
            _pickUpActionID = _listBoxActionHelper.AddAction("Pick Up Item (from Ground)", null, (lbItemTag) =>
            {
                pickupItemFromGround(GetItemFromListBoxTag(lbItemTag), (int)udNrof.Value);
            }, ActionShortcuts.Ctrl_G);

            //Put ground Item
            _putGroundActionID = _listBoxActionHelper.AddAction("Drop Item (on Ground)", null, (lbItemTag) =>
            {
                putItemOnGround(GetItemFromListBoxTag(lbItemTag), (int)udNrof.Value);
            }, ActionShortcuts.Ctrl_Shift_G);

            // Toggle into/out of open container
            _toggleContainerActionID = _listBoxActionHelper.AddAction("Store / Retrieve Item (from Container)", null, (lbItemTag) =>
            {
                toggleItemOpenContainer(GetItemFromListBoxTag(lbItemTag), (int)udNrof.Value);
            }, ActionShortcuts.Ctrl_T);
            _listBoxActionHelper.AddSeparator();


            // From Ground (Quantity)
            _listBoxActionHelper.AddAction("Pick Up [X] Items (from Ground)", null, (lbItemTag) =>
            {
                // The prompt suggests 0 for all, and the parsed value is passed unchanged as the
                // move count.
                string input = FormPromptString.PromptString(this, "Item Count (0=all)", "0");
                if (string.IsNullOrWhiteSpace(input))
                {
                    return;
                }

                if (int.TryParse(input, out int itemCount))
                {
                    pickupItemFromGround(GetItemFromListBoxTag(lbItemTag), itemCount);
                }
            }, ActionShortcuts.None);

            // Main Inv to Ground (Quantity)
            _listBoxActionHelper.AddAction("Drop [X] Items (on Ground)", null, (lbItemTag) =>
            {
                string input = FormPromptString.PromptString(this, "Item Count (0=all)", "0");
                if (string.IsNullOrWhiteSpace(input))
                {
                    return;
                }

                if (int.TryParse(input, out int itemCount))
                {
                    putItemOnGround(GetItemFromListBoxTag(lbItemTag), itemCount);
                }
            }, ActionShortcuts.None);

            // Toggle into/out of open container with Quantity
            _listBoxActionHelper.AddAction("Store / Retrieve [X] Items (from Container)", null, (lbItemTag) =>
            {
                string input = FormPromptString.PromptString(this, "Item Count (0=all)", "0");
                if (string.IsNullOrWhiteSpace(input))
                {
                    return;
                }

                if (int.TryParse(input, out int itemCount))
                {
                    toggleItemOpenContainer(GetItemFromListBoxTag(lbItemTag), itemCount);
                }
            }, ActionShortcuts.None);

            _listBoxActionHelper.AddSeparator();


            // Container Commands with items
            _listBoxActionHelper.AddAction("Empty Container (Put Items on Ground)", null, (lbItemTag) =>
            {
                Item item = GetItemFromListBoxTag(lbItemTag);
                if (item == null)
                {
                    return;
                }

                // Sent as a user command that names the item, not by tag.
                gameInstance?.UserCommandManager?.SendUserCommand("empty {0}", item.Name);
            }, ActionShortcuts.None);
            _listBoxActionHelper.AddSeparator();

            // Lock/Unlock Item
            _listBoxActionHelper.AddAction("Lock / Unlock Item", Resources.Lock_16x, (lbItemTag) =>
            {
                Item item = GetItemFromListBoxTag(lbItemTag);
                if (item == null)
                {
                    return;
                }

                // Toggles the lock: a locked item gets an unlock request and any other item gets a
                // lock request.
                if (item.IsLocked)
                {
                    gameInstance?.ClientToServer?.SendUnlock(item.Tag);
                }
                else
                {
                    gameInstance?.ClientToServer?.SendLock(item.Tag);
                }

            }, ActionShortcuts.Ctrl_Alt_I);

            // Mark Item
            _listBoxActionHelper.AddAction("Mark Item", null, (lbItemTag) =>
            {
                uint tag = (uint)lbItemTag;
                gameInstance?.ClientToServer?.SendMark(tag);
            }, ActionShortcuts.Ctrl_Alt_M);


            _listBoxActionHelper.AddSeparator();

            // Rename Item
            _listBoxActionHelper.AddAction("Rename Item", Resources.Rename_16x, (lbItemTag) =>
            {
                Item item = GetItemFromListBoxTag(lbItemTag);
                if (item == null || gameInstance?.ServerToClient == null || gameInstance?.UserCommandManager == null)
                {
                    return;
                }

                // The prompt starts with the current name, and blank input or an unchanged name
                // sends nothing. The name is trimmed after the unchanged check. Names containing <
                // or > are dropped, because the new name is sent between angle brackets.
                string input = FormPromptString.PromptString(this, "Rename Item", item.Name);
                if (string.IsNullOrWhiteSpace(input))
                {
                    return;
                }

                if (input == item.Name)
                {
                    return;
                }

                input = input.Trim();

                // Check that the name doesn't include <> (potentially others as well?)
                if (input.Contains("<") || input.Contains(">"))
                {
                    return;
                }

                // Servers at protocol version 1030 or later take the item tag. Older ones get the
                // current name in angle brackets, for example "rename <sword> to <Biter>".
                if (gameInstance.ServerToClient.ServerProtocolVersion >= 1030)
                {
                    gameInstance.UserCommandManager.SendUserCommand("rename {0} to <{1}>", item.Tag, input);
                }
                else
                {
                    gameInstance.UserCommandManager.SendUserCommand("rename <{0}> to <{1}>", item.Name, input);
                }
            }, ActionShortcuts.None);

            // Rename Item (back to normal)
            _listBoxActionHelper.AddAction("Reset Custom Name", null, (lbItemTag) =>
            {
                Item item = GetItemFromListBoxTag(lbItemTag);
                if (item == null || gameInstance?.ServerToClient == null || gameInstance?.UserCommandManager == null)
                {
                    return;
                }

                if (gameInstance.ServerToClient.ServerProtocolVersion >= 1030)
                {
                    // An empty pair of brackets resets the custom name, using the same tag-or-name
                    // choice by protocol version.
                    gameInstance.UserCommandManager.SendUserCommand("rename {0} to <>", item.Tag);
                }
                else
                {
                    gameInstance.UserCommandManager.SendUserCommand("rename <{0}> to <>", item.Name);
                }
            }, ActionShortcuts.None);
            _listBoxActionHelper.AddSeparator();

            // Only valid for GTK client (TFM+?)
            _takedropActionID = _listBoxActionHelper.AddAction("Take / Drop Item (GTK Client)", null, (lbItemTag) =>
            {
                // Has no shortcut by default. Settings_SettingsChanged binds it to right click
                // when alternate mouse bindings are on.
                takedropItem(GetItemFromListBoxTag(lbItemTag), (int)udNrof.Value);
            }, ActionShortcuts.None);
            _listBoxActionHelper.AddSeparator();


            // Add Bind -> Apply
            _listBoxActionHelper.AddAction("Add Keybind: Apply <Item>", null, (lbItemTag) =>
            {
                Item item = GetItemFromListBoxTag(lbItemTag);
                if (item == null || gameInstance?.UserCommandManager == null)
                {
                    return;
                }
                // Creates a keybinding through a user command that uses the item's name.
                gameInstance.UserCommandManager.SendUserCommand("bind apply {0}", item.Name);
            }, ActionShortcuts.None);
        }
        #endregion

        // Toolbar Methods
        #region Toolbar Methods

        private enum SortTypes
        {
            /// <summary>
            /// Default keeps the item manager's order. The other values use the keys that Refilter
            /// and AddItemToDisplay sort by.
            /// </summary>
            Default = 0,
            Name,
            Weight,
            Type,
        }
        private SortTypes _sortTypes = SortTypes.Default;

        // Apply the various filters
        private void tsrbFilterList_CheckChanged(object sender, EventArgs e)
        {
            // Every filter menu item raises this on CheckedChanged. The event from the item being
            // unchecked is ignored, so only the newly checked filter is applied: its icon goes to
            // the drop-down button and the list is rebuilt.
            ToolStripMenuItem c = sender as ToolStripMenuItem;
            if (c == null)
            {
                return;
            }

            if (!c.Checked)
            {
                return;
            }
            tsddbFilter.Image = c.Image;
            CurrentVisibility = FlagVisibility[sender as ToolStripRadioMenuItem];
            Refilter();
        }

        /// <summary>
        /// Rebuilds the whole list on the UI thread. It picks the base set for the panel type,
        /// sorts it, keeps the items IsItemVisible accepts, and, when inlining applies, inserts the
        /// open container's contents directly below the container's row. LINQ ordering is stable,
        /// so items with equal keys keep the manager's order.
        /// </summary>
        private void Refilter()
        {
            // Update the ItemManager filter and redraw
            lbItems.UIThread(() =>
            {
                // Clear current list
                lbItems.BeginUpdate();
                lbItems.Items.Clear();
                IEnumerable<Item> preFilterItems;

                // For container view, only show open container items
                switch (InventoryType)
                {
                    case InventoryTypes.Player:
                        // Ground and player sets come straight from the item manager. The
                        // Container panel has contents only when UseContainerPanel is on.
                        preFilterItems = gameInstance.ItemManager.PlayerHeldItems;
                        break;
                    case InventoryTypes.Ground:
                        preFilterItems = gameInstance.ItemManager.GroundItems;
                        break;
                    case InventoryTypes.Container:
                        if (gsInventoryDisplay.UseContainerPanel)
                        {
                            preFilterItems = gameInstance.ItemManager.OpenContainerItems;
                        }
                        else
                        {
                            preFilterItems = Enumerable.Empty<Item>();
                        }
                        break;
                    case InventoryTypes.Equipment:
                        // Equipment is the player's items narrowed to applied ones; IsItemVisible
                        // applies the same test again.
                        preFilterItems = gameInstance.ItemManager.PlayerHeldItems.Where(x => x.IsApplied);
                        break;
                    default:
                        preFilterItems = gameInstance.ItemManager.PlayerHeldItems;
                        break;
                }

                // Apply the sorting
                switch (_sortTypes)
                {
                    // Sort by Name
                    case SortTypes.Name:
                        preFilterItems = preFilterItems.OrderBy(x => x.Name);
                        break;

                    // Sort by Weight, Type, Name
                    case SortTypes.Weight:
                        preFilterItems = preFilterItems.OrderBy(x => x.TotalWeight).ThenBy(x => x.ClientType).ThenBy(x => x.Name);
                        break;

                    // Sort By Type, Name
                    case SortTypes.Type:
                        preFilterItems = preFilterItems.OrderBy(x => x.ClientType).ThenBy(x => x.Name);
                        break;
                    case SortTypes.Default:
                        break;
                }

                // Add to the items list as an object array
                lbItems.Items.AddRange(preFilterItems.Where(x => IsItemVisible(x)).Select(x => (object)x.Tag).ToArray());

                // Add the open container items - even if it's not selected in theory - sometimes we hqve open container on ground, and open container in inv:
                // this promotes consistency in our lists to ensure we show what its possible to interact with
                if (gameInstance.ItemManager.HasOpenContainer)
                {
                    // Contents are placed one after another below the container. Example: a
                    // container at row 2 with three items puts them at rows 3, 4 and 5 and shifts
                    // later rows down; past the end of the list they are appended. These rows do
                    // not pass through IsItemVisible, so the current filter does not hide them.
                    if (InventoryType == InventoryTypes.Container || gsInventoryDisplay.InlineContainedItems)
                    {
                        int parent = GetDisplayIndex(gameInstance.ItemManager.OpenContainer);
                        if (parent != -1)
                        {
                            foreach (Item item in gameInstance.ItemManager.OpenContainerItems)
                            {
                                parent++;
                                // Added check to ensure we don't go past the total number of items
                                if (parent < lbItems.Items.Count)
                                {
                                    lbItems.Items.Insert(parent, item.Tag);
                                }
                                else
                                {
                                    lbItems.Items.Add(item.Tag);
                                }
                            }
                        }
                    }
                }

                // End Update
                lbItems.EndUpdate();
            });
        }

        /// <summary>
        /// Filter definitions built in the constructor, keyed by menu item. CurrentVisibility holds
        /// the selected entry and starts as the all-items marker.
        /// </summary>
        Dictionary<ToolStripRadioMenuItem, (ItemFlags[] Flags, bool Visibility)> FlagVisibility;
        private (ItemFlags[] Flags, bool Visibility) CurrentVisibility = (null, false);

        // Core Filter Implementation
        private bool IsItemVisible(Item item)
        {
            // Decides whether this panel lists an item. Type-specific exclusions run first, then
            // the contents of the open container, then the location rules, and finally the flag
            // filter.
            if (item == null)
            {
                return false;
            }

            // Filter out items that may be necessary to have in the query, but arent in the list normally
            if (InventoryType == InventoryTypes.Equipment && !item.IsApplied)
            {
                return false;
            }
            if (InventoryType == InventoryTypes.Container && !gsInventoryDisplay.UseContainerPanel)
            {
                return false;
            }

            // If it's the open container and we have open containers shown as the items in the list
            if (gameInstance.ItemManager.OpenContainerItems.Contains(item))
            {
                switch (this.InventoryType)
                {
                    case InventoryTypes.Player:
                    case InventoryTypes.Equipment:
                        // Make sure the container is on the player
                        if (gameInstance.ItemManager.OpenContainer.Location == ItemLocations.Inventory)
                        {
                            return true;
                        }
                        break;

                    case InventoryTypes.Ground:
                        // Make sure the container is on the ground
                        if (gameInstance.ItemManager.OpenContainer.IsOnGround)
                        {
                            return true;
                        }
                        break;
                }
            }

            // For everything else, the Player and Equipment panels keep top-level inventory items,
            // the Ground panel keeps top-level ground items, and the Container panel keeps only
            // the open container's contents.
            switch (InventoryType)
            {
                case InventoryTypes.Player:
                case InventoryTypes.Equipment:
                    // If it's not in our inventory
                    if (item.Location != ItemLocations.Inventory)
                    {
                        return false;
                    }
                    // If we are in an open container
                    if (item.IsInContainer)
                    {
                        return false;
                    }
                    break;

                case InventoryTypes.Ground:
                    // If it's not on the ground
                    if (!item.IsOnGround)
                    {
                        return false;
                    }
                    // If it's in an open container
                    if (item.IsInContainer)
                    {
                        return false;
                    }
                    break;

                case InventoryTypes.Container:
                    // If it's not in the open container
                    if (!gameInstance.ItemManager.OpenContainerItems.Contains(item))
                    {
                        return false;
                    }
                    break;
            }

            // If it's all inventory, or all inventory not in container bags - remember this isnt for the bag itself
            var (Flags, Visibility) = CurrentVisibility;
            // The All entry is (null, false). Checking it first also stops the loop below from
            // running over a null array.
            if (Flags == null && Visibility == false)
            {
                return true;
            }

            // Flag filter: if any listed flag is set on the item, the result is Visibility; if
            // none is, the result is its opposite. Example: Cursed is (Cursed, Damned; true), so a
            // damned item is shown and a plain one hidden; NotMagic is (Magic; false), so a magic
            // item is hidden.
            foreach (ItemFlags itemFlag in CurrentVisibility.Flags)
            {
                if (item.Flags.HasFlag(itemFlag))
                {
                    return CurrentVisibility.Visibility;
                }
            }
            return !CurrentVisibility.Visibility;
        }
        #endregion

        // Setting changing/Registering
        #region Setting changing/Registering

        private void GamePanel_SettingsManagerChanged(object sender, InstanceChangedEventArgs<SettingsManager> e)
        {
            // Requests the display and item pages by key and listens for their changes. On
            // Removing, the handlers are detached before the fields are cleared, so the old pages
            // stop calling into this panel.
            switch (e.Type)
            {
                case ChangeTypes.Adding:
                    // Register to the setting changed event on the settings we require
                    gsInventoryDisplay = e.Instance.RequestSettingsPage<GameSettingsInventoryDisplay>("inventorydisplay");
                    gsInventoryDisplay.SettingChanged += Settings_SettingsChanged;
                    gsInventoryItems = e.Instance.RequestSettingsPage<GameSettingsInventoryItems>("inventoryitems");
                    gsInventoryItems.SettingChanged += Settings_SettingsChanged;
                    break;
                case ChangeTypes.Removing:
                    // Unregister with events
                    gsInventoryDisplay.SettingChanged -= Settings_SettingsChanged;
                    gsInventoryDisplay = null;
                    gsInventoryItems.SettingChanged -= Settings_SettingsChanged;
                    gsInventoryItems = null;
                    break;
            }
        }
        /// <summary>
        /// Same pattern for the item theme page, which supplies the overlays, colours, font styles
        /// and text formats used in DrawItem.
        /// </summary>
        private void GamePanel_ThemeManagerChanged(object sender, InstanceChangedEventArgs<SettingsManager> e)
        {
            switch (e.Type)
            {
                case ChangeTypes.Adding:
                    // Register to the setting changed event on the settings we require
                    gsInventoryItemTheme = e.Instance.RequestSettingsPage<GameSettingsInventoryThemeItems>("inventoryitemtheme");
                    gsInventoryItemTheme.SettingChanged += Settings_SettingsChanged;
                    break;

                case ChangeTypes.Removing:
                    // Unregister with events
                    gsInventoryItemTheme.SettingChanged -= Settings_SettingsChanged;
                    gsInventoryItemTheme = null;
                    break;
            }
        }
        /// <summary>
        /// Adds this panel's controls to the base theme lists: the item list and quantity box get
        /// colours and font, and the four strips and the context menu get the toolbar theme.
        /// </summary>
        protected override IEnumerable<Control> ApplyThemeBackgroundColour => base.ApplyThemeBackgroundColour.Concat(lbItems, udNrof);
        protected override IEnumerable<Control> ApplyThemeForegroundColour => base.ApplyThemeForegroundColour.Concat(lbItems, udNrof);
        protected override IEnumerable<Control> ApplyThemeFont => base.ApplyThemeFont.Concat(lbItems, udNrof);
        protected override IEnumerable<ToolStrip> ApplyThemeToolStrip => base.ApplyThemeToolStrip.Concat(toolStripFilterSort, toolStripToggleFind, toolStripFind, toolStripTakeDrop).Concat(_listBoxActionHelper.ActionMenu);

        /// <summary>
        /// The find combo box's background, foreground and font, and the take/drop label's font,
        /// are set here directly. Every theme change repaints the list, because DrawItem reads
        /// theme colours and fonts.
        /// </summary>
        protected override void ThemeChanged(GameSettingsThemeWindow theme, SettingChangedEventArgs e)
        {
            base.ThemeChanged(theme, e);

            switch (e.SettingName)
            {
                case nameof(GameSettingsThemeWindow.BackgroundColour):
                    tscbFind.BackColor = theme.BackgroundColour;
                    break;
                case nameof(GameSettingsThemeWindow.ForegroundColour):
                    tscbFind.ForeColor = theme.ForegroundColour;
                    break;
                case nameof(GameSettingsThemeWindow.Font):
                    tslblTakeDrop.Font = theme.Font;
                    tscbFind.Font = theme.Font;
                    break;
            }
            lbItems.Invalidate();
        }

        /// <summary>
        /// Handles setting changes according to the page that sent them. Display settings rebind
        /// mouse actions, repaint when the search mode changes, or rebuild the list for inline
        /// containers. Any item theme change repaints. Item settings resize rows or repaint.
        /// </summary>
        private void Settings_SettingsChanged(object sender, SettingChangedEventArgs e)
        {
            if (sender == gsInventoryDisplay)
            {
                switch (e.SettingName)
                {
                    // If we have alternate mouse bindings on, we want right click on the game panel and we ensure the applicable actions are enabled
                    case nameof(gsInventoryDisplay.AlternateMouseBindings):
                        {
                            // With alternate bindings, left click examines, right click takes or
                            // drops, and Shift+right click opens the menu. The older Ctrl+G, Ctrl+Shift+G and Ctrl+T shortcuts
                            // are cleared so that keys do not overlap.
                            if (gsInventoryDisplay.AlternateMouseBindings)
                            {
                                // Change the context menu to be displayed on Shift+right click
                                _listBoxActionHelper.ContextMenuShortcut = ActionShortcuts.FlagShiftKey | ActionShortcuts.RightMouseClick;

                                // Examine
                                _listBoxActionHelper.SetShortcut(_examineActionID, ActionShortcuts.LeftMouseClick);

                                // Take/Drop
                                _listBoxActionHelper.SetShortcut(_takedropActionID, ActionShortcuts.RightMouseClick);

                                // Disable the legacy shortcuts
                                _listBoxActionHelper.SetShortcut(_pickUpActionID, ActionShortcuts.None);
                                _listBoxActionHelper.SetShortcut(_putGroundActionID, ActionShortcuts.None);
                                _listBoxActionHelper.SetShortcut(_toggleContainerActionID, ActionShortcuts.None);
                            }
                            else
                            {
                                // Otherwise right click opens the menu, take/drop has no key, and the older
                                // shortcuts are restored.
                                _listBoxActionHelper.ContextMenuShortcut = ActionShortcuts.RightMouseClick;

                                // Examine
                                _listBoxActionHelper.SetShortcut(_examineActionID, ActionShortcuts.Ctrl_2);

                                // Take/Drop
                                _listBoxActionHelper.SetShortcut(_takedropActionID, ActionShortcuts.None);

                                // Maintain some legacy shortcuts as well
                                _listBoxActionHelper.SetShortcut(_pickUpActionID, ActionShortcuts.Ctrl_G);
                                _listBoxActionHelper.SetShortcut(_putGroundActionID, ActionShortcuts.Ctrl_Shift_G);
                                _listBoxActionHelper.SetShortcut(_toggleContainerActionID, ActionShortcuts.Ctrl_T);
                            }
                        } break;

                    // Switching between regex and plain search changes which rows CheckFindMatch
                    // highlights, so the list is repainted.
                    case nameof(gsInventoryDisplay.RegexSearch):
                        lbItems.Invalidate();
                        break;

                    // InlineContainedItems can affect the item list if it's open items - refilter
                    case nameof(gsInventoryDisplay.InlineContainedItems):
                        Refilter();
                        break;
                }
            }


            if (sender == gsInventoryItemTheme)
            {
                switch (e.SettingName)
                {
                    default:
                        lbItems.Invalidate();
                        break;
                }
            }

            if (sender == gsInventoryItems)
            {
                switch (e.SettingName)
                {
                    // Size of rows
                    case "DisplaySize":
                        // The size setting's numeric value is the row height in pixels, the same
                        // DisplayPixelSize used when drawing.
                        lbItems.ItemHeight = (int)gsInventoryItems.DisplaySize;
                        break;

                    // Show / Hide Weight
                    case "DisplayWeight":
                    // Show / Hide Flags
                    case "DisplayFlags":
                        lbItems.Invalidate();
                        break;
                }
            }
        }

        /// <summary>
        /// BeforeLoadLayout and AfterLoadLayout pair BeginUpdate with EndUpdate on the list, so
        /// list changes made between them repaint once.
        /// </summary>
        public override void BeforeLoadLayout()
        {
            base.BeforeLoadLayout();
            lbItems.BeginUpdate();
        }

        public override void AfterLoadLayout()
        {
            base.AfterLoadLayout();
            lbItems.EndUpdate();
        }
        #endregion

        // Toolstrip/dropdown events
        #region Toolstrip/dropdown events
        private void sortDefaultToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each sort choice stores the sort, shows its icon on the Sort button and rebuilds the
            // list. On the Player and Equipment panels, AddItemToDisplay then keeps later
            // additions in the same order.
            _sortTypes = SortTypes.Default;
            tsddbSort.Image = (sender as ToolStripRadioMenuItem).Image;
            Refilter();
        }

        private void sortNameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _sortTypes = SortTypes.Name;
            tsddbSort.Image = (sender as ToolStripRadioMenuItem).Image;
            Refilter();
        }
        private void sortWeightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _sortTypes = SortTypes.Weight;
            tsddbSort.Image = (sender as ToolStripRadioMenuItem).Image;
            Refilter();
        }
        private void sortTypeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _sortTypes = SortTypes.Type;
            tsddbSort.Image = (sender as ToolStripRadioMenuItem).Image;
            Refilter();
        }
        #endregion

        // Persistant customising
        #region Persistant customising

        protected override void SaveCustomLayout(CustomLayoutData layoutData)
        {
            // The checked filter and sort are saved as their positions in the drop-down menus, so
            // reordering those menus changes what a saved layout restores.
            base.SaveCustomLayout(layoutData);

            ToolStripRadioMenuItem filterItem = ToolStripRadioMenuItem.GetCheckedItem(tsddbFilter.DropDownItems);
            if (filterItem != null)
            {
                int index = tsddbFilter.DropDownItems.IndexOf(filterItem);
                layoutData.Save("filter", index.ToString());
            }

            ToolStripRadioMenuItem sortItem = ToolStripRadioMenuItem.GetCheckedItem(tsddbSort.DropDownItems);
            if (sortItem != null)
            {
                int index = tsddbSort.DropDownItems.IndexOf(sortItem);
                layoutData.Save("sort", index.ToString());
            }
        }

        protected override void LoadCustomLayout(CustomLayoutData layoutData)
        {
            base.LoadCustomLayout(layoutData);

            // Restoring clicks the saved menu item, which runs the same handlers as a user choice.
            // A missing, non-numeric or out-of-range index falls back to All Items or the Default
            // sort. Example: a saved filter of "4" selects the fifth filter entry, Cursed.
            if (layoutData.Load("filter", out string index) && int.TryParse(index, out int menuIndex) && menuIndex >= 0 && menuIndex < tsddbFilter.DropDownItems.Count)
            {
                tsddbFilter.DropDownItems[menuIndex].PerformClick();
            }
            else
            {
                tsbAll.PerformClick();
            }

            if (layoutData.Load("sort", out index) && int.TryParse(index, out menuIndex) && menuIndex >= 0 && menuIndex < tsddbSort.DropDownItems.Count)
            {
                tsddbSort.DropDownItems[menuIndex].PerformClick();
            }
            else
            {
                sortDefaultToolStripMenuItem.PerformClick();
            }
        }

        protected override void ResetCustomLayout()
        {
            base.ResetCustomLayout();

            // Reset uses the same click path, so the filter and sort handlers rebuild the list.
            tsbAll.PerformClick();
            sortDefaultToolStripMenuItem.PerformClick();
        }

        #endregion

        // Find toolstrip events
        #region Find toolstrip events
        private bool IgnoreChanges;

        private void tsbClearFind_Click(object sender, EventArgs e)
        {
            tscbFind.Text = string.Empty;
        }

        /// <summary>
        /// Previous and Next save the search to the recent list first. They then select and scroll
        /// to the nearest matching row before or after the current selection, wrapping around the
        /// list.
        /// </summary>
        private void tsbFindPrev_Click(object sender, EventArgs e)
        {
            // Don't search if no search term
            if (string.IsNullOrEmpty(tscbFind.Text))
            {
                return;
            }

            SaveFind();

            int index = FindNextMatch(lbItems.SelectedIndex, true);
            if (index != -1)
            {
                lbItems.SelectedIndex = index;
                lbItems.TopIndex = index;
            }
        }

        private void tsbFindNext_Click(object sender, EventArgs e)
        {
            // Don't search if no search term
            if (string.IsNullOrEmpty(tscbFind.Text))
            {
                return;
            }

            SaveFind();

            int index = FindNextMatch(lbItems.SelectedIndex);
            if (index != -1)
            {
                lbItems.SelectedIndex = index;
                lbItems.TopIndex = index;
            }
        }

        /// <summary>
        /// The find buttons are enabled only while there is text. Every edit repaints so the
        /// highlights follow the text, except while SaveFind is rewriting the history.
        /// </summary>
        private void tscbFind_TextChanged(object sender, EventArgs e)
        {
            tsbClearFind.Enabled = tscbFind.Text.Length > 0;
            tsbFindPrev.Enabled = tscbFind.Text.Length > 0;
            tsbFindNext.Enabled = tscbFind.Text.Length > 0;

            if (IgnoreChanges)
            {
                return;
            }

            // Force a redraw
            lbItems.Invalidate();
        }

        /// <summary>
        /// Picking a recent search runs Find Next. It is ignored while SaveFind sets SelectedIndex
        /// itself, which would otherwise start another search and another SaveFind.
        /// </summary>
        private void tscbFind_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IgnoreChanges)
            {
                return;
            }

            tsbFindNext.PerformClick();
        }

        /// <summary>
        /// Ctrl+Backspace clears the box, Enter finds the next match, and Escape returns focus to
        /// the game; these keys are marked handled and suppressed. Plain Backspace and all other
        /// keys are left to the combo box.
        /// </summary>
        private void tscbFind_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Back:
                    // Clear search box
                    if (e.Modifiers.HasFlag(Keys.Control))
                    {
                        tscbFind.Text = string.Empty;
                    }
                    else
                    {
                        return;
                    }
                    break;
                case Keys.Return:
                    if (!string.IsNullOrEmpty(tscbFind.Text))
                    {
                        tsbFindNext.PerformClick();
                    }
                    break;
                case Keys.Escape:
                    // Give the main game window input
                    gameInstance.Refocus();
                    break;
                default:
                    return;
            }

            e.Handled = true;
            e.SuppressKeyPress = true;
        }
        /// <summary>
        /// Matches against the formatted item name. In regex mode the pattern is compiled
        /// case-insensitively on each call, and an invalid pattern counts as no match. Otherwise it
        /// is a case-insensitive substring test using invariant lower-casing.
        /// </summary>
        private bool CheckFindMatch(string text)
        {
            if (string.IsNullOrEmpty(tscbFind.Text))
            {
                return false;
            }

            if (gsInventoryDisplay.RegexSearch)
            {
                try
                {
                    var regex = new Regex(tscbFind.Text, RegexOptions.IgnoreCase);
                    return regex.IsMatch(text);
                }
                catch (ArgumentException)
                {
                    return false;
                }
            }
            else
            {
                return text.ToLowerInvariant().Contains(tscbFind.Text.ToLowerInvariant());
            }
        }
        /// <summary>
        /// Returns the next row whose formatted name matches, starting one past startIndex in the
        /// chosen direction and wrapping at either end. The loop checks each row once, so the
        /// starting row is tested last. Example with five rows and row 3 selected: forward order is
        /// 4, 0, 1, 2, 3. With nothing selected (-1) in reverse, the search starts at row 4.
        /// </summary>
        private int FindNextMatch(int startIndex = -1, bool reverse = false)
        {
            if (string.IsNullOrEmpty(tscbFind.Text))
            {
                return -1;
            }

            if (reverse)
            {
                startIndex--;
            }
            else
            {
                startIndex++;
            }

            for (int itemTraversalIndex = 0; itemTraversalIndex < lbItems.Items.Count; itemTraversalIndex++)
            {
                if (startIndex >= lbItems.Items.Count)
                {
                    startIndex = 0;
                }
                else if (startIndex < 0)
                {
                    startIndex = lbItems.Items.Count - 1;
                }

                uint tag = (uint)lbItems.Items[startIndex];
                Item item = gameInstance.ItemManager.GetItemByTag(tag);
                if (item != null)
                {
                    string itemName = GetFormattedItemName(item);
                    if (!string.IsNullOrWhiteSpace(itemName) && CheckFindMatch(itemName))
                    {
                        return startIndex;
                    }
                }

                if (reverse)
                {
                    startIndex--;
                }
                else
                {
                    startIndex++;
                }
            }

            return -1;
        }
        /// <summary>
        /// Keeps a most-recent-first history of searches, capped at SavedFindRecents; a limit of
        /// zero or less empties it. Example with a limit of 3 and history [a, b, c]: searching b
        /// gives [b, a, c], then searching d gives [d, b, a]. IgnoreChanges is held for the whole
        /// update, so the combo box events it raises do not repaint or search again.
        /// </summary>
        private void SaveFind()
        {
            // Don't search if no search term
            string findText = tscbFind.Text;
            if (string.IsNullOrWhiteSpace(findText))
            {
                return;
            }

            IgnoreChanges = true;
            // No recents saved
            if (gsInventoryDisplay.SavedFindRecents <= 0)
            {
                tscbFind.Items.Clear();
                IgnoreChanges = false;
                return;
            }

            tscbFind.Items.Remove(findText);

            // No recent items
            if (tscbFind.Items.Count == 0)
            {
                tscbFind.Items.Add(findText);
            }
            else
            {
                // Add this item to the start of the items
                tscbFind.Items.Insert(0, findText);
            }

            // Only keep as many items as the setting
            while (tscbFind.Items.Count > gsInventoryDisplay.SavedFindRecents)
            {
                tscbFind.Items.RemoveAt(tscbFind.Items.Count - 1);
            }

            tscbFind.SelectedIndex = 0;
            IgnoreChanges = false;
        }
        #endregion

        // Listbox mouse down and move events
        #region Listbox mouse down and move events
        private Point _MouseDownLocation;

        /// <summary>
        /// Only a single left click records the drag origin, so the second click of a double-click
        /// does not move it.
        /// </summary>
        private void lbItems_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Clicks == 1)
            {
                _MouseDownLocation = e.Location;
            }
        }

        /// <summary>
        /// Starts a drag once the left button has moved at least the system double-click size from
        /// where it was pressed. The row dragged is the one under the press point, not the current
        /// point. Player and Equipment offer Move and Link; Ground and Container offer Move only.
        /// </summary>
        private void lbItems_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Get the change in location
                int deltaX = e.X - _MouseDownLocation.X;
                int deltaY = e.Y - _MouseDownLocation.Y;

                // Check if the movement equals the double click size, if so this is possibly a better drag event
                if (Math.Abs(deltaX) < SystemInformation.DoubleClickSize.Width && Math.Abs(deltaY) < SystemInformation.DoubleClickSize.Height)
                {
                    return;
                }

                // No items, no need to do anything here
                if (lbItems.Items.Count == 0)
                {
                    return;
                }

                // Determine if we are allowed to move only, or move and link items in this view
                DragDropEffects effects = DragDropEffects.None;
                switch (InventoryType)
                {
                    case InventoryTypes.Ground:
                        effects = DragDropEffects.Move;
                        break;

                    case InventoryTypes.Container:
                        effects = DragDropEffects.Move;
                        break;

                    case InventoryTypes.Player:
                        effects = DragDropEffects.Move | DragDropEffects.Link;
                        break;

                    case InventoryTypes.Equipment:
                        effects = DragDropEffects.Move | DragDropEffects.Link;
                        break;

                    default:
                        return;
                }

                // Get the index of the item to be dragged
                int listBoxIndex = lbItems.IndexFromPoint(_MouseDownLocation.X, _MouseDownLocation.Y);
                if (listBoxIndex < 0 || listBoxIndex >= lbItems.Items.Count)
                {
                    return;
                }

                // Start dragging the item
                Item data = gameInstance.ItemManager.GetItemByTag((uint)lbItems.Items[listBoxIndex]);
                // The Item object itself is the drag data, which the DragOver and DragDrop
                // handlers look for by type.
                lbItems.DoDragDrop(data, effects);
            }
        }

        #endregion

        // Listbox drag over and drag drop events
        #region Listbox drag over & drag drop events

        private void lbItems_DragOver(object sender, DragEventArgs e)
        {
            // Only item drags that allow Move get the Move effect; for anything else the effect is
            // left unchanged.
            if (e.Data.GetDataPresent(typeof(Item)) && e.AllowedEffect.HasFlag(DragDropEffects.Move))
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        /// <summary>
        /// Turns a drop into one move by comparing where the dragged item is with what it was
        /// dropped on: the item on the target row, or the panel type when dropped on empty space.
        /// Dropping an item onto itself, or onto a row whose tag no longer resolves, does nothing.
        /// </summary>
        private void lbItems_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Effect != DragDropEffects.Move)
            {
                return;
            }

            if (!e.Data.GetDataPresent(typeof(Item)))
            {
                return;
            }

            // Extract the data
            Item draggedItem = e.Data.GetData(typeof(Item)) as Item;
            if (draggedItem == null)
            {
                return;
            }

            // Get the item we are dragging on top of
            Item targetItem = null;
            int indexOver = lbItems.IndexFromPoint(lbItems.PointToClient(new Point(e.X, e.Y)));
            if (indexOver >= 0 && indexOver < lbItems.Items.Count)
            {
                targetItem = gameInstance.ItemManager.GetItemByTag((uint)lbItems.Items[indexOver]);
                if (targetItem == null)
                {
                    return;
                }
            }

            // No nothing
            if (draggedItem == targetItem)
            {
                return;
            }

            // Get the number of the item to take
            int itemCount = (int)udNrof.Value;

            // Get the Drop and Drag locations
            //      The Drop location: the item being dragged
            ItemLocations dropLocation = draggedItem.Location;
            // dropItemIsOpen is true when the dragged item sits inside the open container. The
            // target counts as open when it is the open container or is inside it.
            bool dropItemIsOpen = gameInstance.ItemManager.IsItemContainerOpen(draggedItem);
            //      The drag location: the item or list being dropped onto
            ItemLocations dragLocation;
            bool dragItemIsOpen;

            // If we are dragging over an item
            if (targetItem != null)
            {
                dragLocation = targetItem.Location;
                dragItemIsOpen = gameInstance.ItemManager.IsItemContainerOpen(targetItem) || targetItem.IsOpen;
            }
            // Else, we aren't over any item, but over the listbox
            else
            {
                // Empty space on the Container panel counts as the open container, Player and
                // Equipment count as inventory, and Ground counts as the ground.
                switch (InventoryType)
                {
                    case InventoryTypes.Ground:
                        dragLocation = ItemLocations.Ground;
                        dragItemIsOpen = false;
                        break;

                    case InventoryTypes.Container:
                        dragLocation = ItemLocations.Container;
                        dragItemIsOpen = true;
                        break;

                    case InventoryTypes.Player:
                        dragLocation = ItemLocations.Inventory;
                        dragItemIsOpen = false;
                        break;

                    case InventoryTypes.Equipment:
                        dragLocation = ItemLocations.Inventory;
                        dragItemIsOpen = false;
                        break;

                    default:
                        return;
                }
            }

            // Perform the required function

            // Open Container
            if (dropItemIsOpen)
            {
                // Explicitly disallow open ground item in container - client does not like to do this
                if (!dragItemIsOpen)
                {
                    // An item dragged out of the open container onto something not open moves to
                    // the ground or to the player, depending on the target's location. Dropping it
                    // on an open target does nothing.
                    if (dragLocation == ItemLocations.Ground)
                    {
                        putItemOnGround(draggedItem, itemCount);
                    }
                    else if (dragLocation == ItemLocations.Inventory)
                    {
                        takeItem(draggedItem, itemCount);
                    }
                }
            }
            // Same Location
            else if (dropLocation == dragLocation)
            {
                // Use with
                if (dropLocation == ItemLocations.Inventory && !dragItemIsOpen)
                {
                    // Dropping one inventory item onto another runs "use A with B" with both
                    // names; for example, dragging a key onto a chest sends "use key with chest".
                    if (targetItem != null)
                    {
                        string command = "use " + draggedItem.NameCase + " with " + targetItem.NameCase;
                        gameInstance.ExecuteUserCommand(command);
                    }
                }
                // Else put in container
                else if (dragItemIsOpen)
                {
                    putItemInOpenContainer(draggedItem, itemCount);
                }
            }
            // Different Location
            else
            {
                // Across locations, an open target comes first, then the ground, then inventory. A
                // ground item dropped on the inventory side goes through pickupItemFromGround, so
                // its checks still apply.
                if (dragItemIsOpen)
                {
                    putItemInOpenContainer(draggedItem, itemCount);
                }
                else if (dragLocation == ItemLocations.Ground)
                {
                    putItemOnGround(draggedItem, itemCount);
                }
                else if (dragLocation == ItemLocations.Inventory)
                {
                    pickupItemFromGround(draggedItem, itemCount);
                }
            }
        }
        #endregion

        // Dispose and Common code
        #region Dispose, Common Code

        protected override void Dispose(bool disposing)
        {
            // Disposes the component container, which owns the tooltip, before the base dispose
            // runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        private IContainer components;
        private ListBox lbItems;
        private TheBlackRoom.WinForms.Controls.ExtendedToolStrip toolStripFilterSort;
        private TheBlackRoom.WinForms.Controls.ExtendedToolStrip toolStripTakeDrop;
        private ToolTip toolTip1;
        protected ToolStripLabel tslblTakeDrop;
        private ToolStripDropDownButton tsddbFilter;
        private ToolStripRadioMenuItem tsbAll;
        private ToolStripRadioMenuItem tsbApplied;
        private ToolStripRadioMenuItem tsbUnapplied;
        private ToolStripRadioMenuItem tsbUnpaid;
        private ToolStripRadioMenuItem tsbCursed;
        private ToolStripRadioMenuItem tsbMagic;
        private ToolStripRadioMenuItem tsbNotMagic;
        private ToolStripRadioMenuItem tsbLocked;
        private ToolStripRadioMenuItem tsbUnlocked;
        private ToolStripRadioMenuItem tsbUnidentified;
        private ToolStripDropDownButton tsddbSort;
        private ToolStripRadioMenuItem sortNameToolStripMenuItem;
        private ToolStripRadioMenuItem sortWeightToolStripMenuItem;
        private ToolStripRadioMenuItem sortTypeToolStripMenuItem;
        private ToolStripRadioMenuItem sortDefaultToolStripMenuItem;
        private TheBlackRoom.WinForms.Controls.ExtendedToolStrip toolStripFind;
        private ToolStripComboBox tscbFind;
        private ToolStripButton tsbClearFind;
        private ToolStripButton tsbFindPrev;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsbFindNext;
        private TheBlackRoom.WinForms.Controls.ExtendedToolStrip toolStripToggleFind;
        private TheBlackRoom.WinForms.Controls.BindableToolStripButton tsbbFind;
        /// <summary>
        /// Quantity box used by all move actions, with a range of 0 to 65535 and 0 as its reset
        /// value. It is not added in InitializeComponent; the constructor hosts it in the take/drop
        /// strip just after the "Items" label.
        /// </summary>
        protected NumericUpDown udNrof = new NumericUpDown()
        {
            Minimum = 0,
            Maximum = 65535,
            Value = 0,
            Width = 20
        };

        /// <summary>
        /// Creates and wires the controls. The list is owner-drawn with a fixed row height (48
        /// until DisplaySize sets it) and accepts drops. The find strip starts hidden and its
        /// buttons disabled until text is typed. Filter items share one CheckedChanged handler,
        /// while each sort item has its own Click handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GamePanelInventoryBase));
            this.lbItems = new System.Windows.Forms.ListBox();
            this.toolStripFilterSort = new TheBlackRoom.WinForms.Controls.ExtendedToolStrip();
            this.tsddbFilter = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsbAll = new Common.WinForms.ToolStripRadioMenuItem();
            this.tsbApplied = new Common.WinForms.ToolStripRadioMenuItem();
            this.tsbUnapplied = new Common.WinForms.ToolStripRadioMenuItem();
            this.tsbUnpaid = new Common.WinForms.ToolStripRadioMenuItem();
            this.tsbCursed = new Common.WinForms.ToolStripRadioMenuItem();
            this.tsbMagic = new Common.WinForms.ToolStripRadioMenuItem();
            this.tsbNotMagic = new Common.WinForms.ToolStripRadioMenuItem();
            this.tsbLocked = new Common.WinForms.ToolStripRadioMenuItem();
            this.tsbUnlocked = new Common.WinForms.ToolStripRadioMenuItem();
            this.tsbUnidentified = new Common.WinForms.ToolStripRadioMenuItem();
            this.tsddbSort = new System.Windows.Forms.ToolStripDropDownButton();
            this.sortDefaultToolStripMenuItem = new Common.WinForms.ToolStripRadioMenuItem();
            this.sortNameToolStripMenuItem = new Common.WinForms.ToolStripRadioMenuItem();
            this.sortWeightToolStripMenuItem = new Common.WinForms.ToolStripRadioMenuItem();
            this.sortTypeToolStripMenuItem = new Common.WinForms.ToolStripRadioMenuItem();
            this.toolStripTakeDrop = new TheBlackRoom.WinForms.Controls.ExtendedToolStrip();
            this.tslblTakeDrop = new System.Windows.Forms.ToolStripLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolStripFind = new TheBlackRoom.WinForms.Controls.ExtendedToolStrip();
            this.tscbFind = new System.Windows.Forms.ToolStripComboBox();
            this.tsbClearFind = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbFindPrev = new System.Windows.Forms.ToolStripButton();
            this.tsbFindNext = new System.Windows.Forms.ToolStripButton();
            this.toolStripToggleFind = new TheBlackRoom.WinForms.Controls.ExtendedToolStrip();
            this.tsbbFind = new TheBlackRoom.WinForms.Controls.BindableToolStripButton();
            this.gwContent.SuspendLayout();
            this.toolStripFilterSort.SuspendLayout();
            this.toolStripTakeDrop.SuspendLayout();
            this.toolStripFind.SuspendLayout();
            this.toolStripToggleFind.SuspendLayout();
            this.SuspendLayout();
            // 
            // gwContent
            // 
            this.gwContent.Controls.Add(this.lbItems);
            this.gwContent.Controls.Add(this.toolStripFind);
            this.gwContent.Controls.Add(this.toolStripTakeDrop);
            this.gwContent.Controls.Add(this.toolStripToggleFind);
            this.gwContent.Controls.Add(this.toolStripFilterSort);
            this.gwContent.Size = new System.Drawing.Size(346, 383);
            // 
            // lbItems
            // 
            this.lbItems.AllowDrop = true;
            this.lbItems.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbItems.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbItems.ItemHeight = 48;
            this.lbItems.Location = new System.Drawing.Point(0, 75);
            this.lbItems.Name = "lbItems";
            this.lbItems.Size = new System.Drawing.Size(346, 308);
            this.lbItems.TabIndex = 21;
            this.lbItems.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbItems_DrawItem);
            this.lbItems.DragDrop += new System.Windows.Forms.DragEventHandler(this.lbItems_DragDrop);
            this.lbItems.DragOver += new System.Windows.Forms.DragEventHandler(this.lbItems_DragOver);
            this.lbItems.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbItems_MouseDown);
            this.lbItems.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbItems_MouseMove);
            // 
            // toolStripFilterSort
            // 
            this.toolStripFilterSort.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripFilterSort.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsddbFilter,
            this.tsddbSort});
            this.toolStripFilterSort.Location = new System.Drawing.Point(0, 0);
            this.toolStripFilterSort.Name = "toolStripFilterSort";
            this.toolStripFilterSort.Padding = new System.Windows.Forms.Padding(1);
            this.toolStripFilterSort.Size = new System.Drawing.Size(346, 25);
            this.toolStripFilterSort.TabIndex = 22;
            this.toolStripFilterSort.Text = "toolStripFilter";
            // 
            // tsddbFilter
            // 
            this.tsddbFilter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAll,
            this.tsbApplied,
            this.tsbUnapplied,
            this.tsbUnpaid,
            this.tsbCursed,
            this.tsbMagic,
            this.tsbNotMagic,
            this.tsbLocked,
            this.tsbUnlocked,
            this.tsbUnidentified});
            this.tsddbFilter.Image = global::Crossfire.Properties.Resources.all;
            this.tsddbFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsddbFilter.Name = "tsddbFilter";
            this.tsddbFilter.Size = new System.Drawing.Size(62, 20);
            this.tsddbFilter.Text = "Filter";
            this.tsddbFilter.ToolTipText = "Filter the Item List";
            // 
            // tsbAll
            // 
            this.tsbAll.Image = global::Crossfire.Properties.Resources.all;
            this.tsbAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAll.Name = "tsbAll";
            this.tsbAll.Size = new System.Drawing.Size(144, 22);
            this.tsbAll.Text = "All Items";
            this.tsbAll.CheckedChanged += new System.EventHandler(this.tsrbFilterList_CheckChanged);
            // 
            // tsbApplied
            // 
            this.tsbApplied.Image = global::Crossfire.Properties.Resources.hand;
            this.tsbApplied.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbApplied.Name = "tsbApplied";
            this.tsbApplied.Size = new System.Drawing.Size(144, 22);
            this.tsbApplied.Text = "Applied";
            this.tsbApplied.CheckedChanged += new System.EventHandler(this.tsrbFilterList_CheckChanged);
            // 
            // tsbUnapplied
            // 
            this.tsbUnapplied.Image = global::Crossfire.Properties.Resources.hand2;
            this.tsbUnapplied.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUnapplied.Name = "tsbUnapplied";
            this.tsbUnapplied.Size = new System.Drawing.Size(144, 22);
            this.tsbUnapplied.Text = "Unapplied";
            this.tsbUnapplied.CheckedChanged += new System.EventHandler(this.tsrbFilterList_CheckChanged);
            // 
            // tsbUnpaid
            // 
            this.tsbUnpaid.Image = global::Crossfire.Properties.Resources.coin;
            this.tsbUnpaid.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUnpaid.Name = "tsbUnpaid";
            this.tsbUnpaid.Size = new System.Drawing.Size(144, 22);
            this.tsbUnpaid.Text = "Unpaid";
            this.tsbUnpaid.CheckedChanged += new System.EventHandler(this.tsrbFilterList_CheckChanged);
            // 
            // tsbCursed
            // 
            this.tsbCursed.Image = global::Crossfire.Properties.Resources.skull;
            this.tsbCursed.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCursed.Name = "tsbCursed";
            this.tsbCursed.Size = new System.Drawing.Size(144, 22);
            this.tsbCursed.Text = "Cursed";
            this.tsbCursed.CheckedChanged += new System.EventHandler(this.tsrbFilterList_CheckChanged);
            // 
            // tsbMagic
            // 
            this.tsbMagic.Image = global::Crossfire.Properties.Resources.magic;
            this.tsbMagic.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMagic.Name = "tsbMagic";
            this.tsbMagic.Size = new System.Drawing.Size(144, 22);
            this.tsbMagic.Text = "Magical";
            this.tsbMagic.CheckedChanged += new System.EventHandler(this.tsrbFilterList_CheckChanged);
            // 
            // tsbNotMagic
            // 
            this.tsbNotMagic.Image = global::Crossfire.Properties.Resources.nonmagic;
            this.tsbNotMagic.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbNotMagic.Name = "tsbNotMagic";
            this.tsbNotMagic.Size = new System.Drawing.Size(144, 22);
            this.tsbNotMagic.Text = "Non-Magical";
            this.tsbNotMagic.CheckedChanged += new System.EventHandler(this.tsrbFilterList_CheckChanged);
            // 
            // tsbLocked
            // 
            this.tsbLocked.Image = global::Crossfire.Properties.Resources.locked;
            this.tsbLocked.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbLocked.Name = "tsbLocked";
            this.tsbLocked.Size = new System.Drawing.Size(144, 22);
            this.tsbLocked.Text = "Locked";
            this.tsbLocked.CheckedChanged += new System.EventHandler(this.tsrbFilterList_CheckChanged);
            // 
            // tsbUnlocked
            // 
            this.tsbUnlocked.Image = global::Crossfire.Properties.Resources.unlocked;
            this.tsbUnlocked.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUnlocked.Name = "tsbUnlocked";
            this.tsbUnlocked.Size = new System.Drawing.Size(144, 22);
            this.tsbUnlocked.Text = "Unlocked";
            this.tsbUnlocked.CheckedChanged += new System.EventHandler(this.tsrbFilterList_CheckChanged);
            // 
            // tsbUnidentified
            // 
            this.tsbUnidentified.Image = global::Crossfire.Properties.Resources.unidentified;
            this.tsbUnidentified.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUnidentified.Name = "tsbUnidentified";
            this.tsbUnidentified.Size = new System.Drawing.Size(144, 22);
            this.tsbUnidentified.Text = "Unidentified";
            this.tsbUnidentified.CheckedChanged += new System.EventHandler(this.tsrbFilterList_CheckChanged);
            // 
            // tsddbSort
            // 
            this.tsddbSort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sortDefaultToolStripMenuItem,
            this.sortNameToolStripMenuItem,
            this.sortWeightToolStripMenuItem,
            this.sortTypeToolStripMenuItem});
            this.tsddbSort.Image = global::Crossfire.Properties.Resources.Sort;
            this.tsddbSort.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsddbSort.Name = "tsddbSort";
            this.tsddbSort.Size = new System.Drawing.Size(57, 20);
            this.tsddbSort.Text = "Sort";
            this.tsddbSort.ToolTipText = "Sort the Item List";
            // 
            // sortDefaultToolStripMenuItem
            // 
            this.sortDefaultToolStripMenuItem.Image = global::Crossfire.Properties.Resources.SortByColumn_16x;
            this.sortDefaultToolStripMenuItem.Name = "sortDefaultToolStripMenuItem";
            this.sortDefaultToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.sortDefaultToolStripMenuItem.Text = "Default";
            this.sortDefaultToolStripMenuItem.Click += new System.EventHandler(this.sortDefaultToolStripMenuItem_Click);
            // 
            // sortNameToolStripMenuItem
            // 
            this.sortNameToolStripMenuItem.Image = global::Crossfire.Properties.Resources.SortAscending_16x;
            this.sortNameToolStripMenuItem.Name = "sortNameToolStripMenuItem";
            this.sortNameToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.sortNameToolStripMenuItem.Text = "Name";
            this.sortNameToolStripMenuItem.Click += new System.EventHandler(this.sortNameToolStripMenuItem_Click);
            // 
            // sortWeightToolStripMenuItem
            // 
            this.sortWeightToolStripMenuItem.Image = global::Crossfire.Properties.Resources.SortingGrouping_16x;
            this.sortWeightToolStripMenuItem.Name = "sortWeightToolStripMenuItem";
            this.sortWeightToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.sortWeightToolStripMenuItem.Text = "Weight (Asc)";
            this.sortWeightToolStripMenuItem.Click += new System.EventHandler(this.sortWeightToolStripMenuItem_Click);
            // 
            // sortTypeToolStripMenuItem
            // 
            this.sortTypeToolStripMenuItem.Image = global::Crossfire.Properties.Resources.SortByType_16x;
            this.sortTypeToolStripMenuItem.Name = "sortTypeToolStripMenuItem";
            this.sortTypeToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.sortTypeToolStripMenuItem.Text = "Type";
            this.sortTypeToolStripMenuItem.Click += new System.EventHandler(this.sortTypeToolStripMenuItem_Click);
            // 
            // toolStripTakeDrop
            // 
            this.toolStripTakeDrop.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripTakeDrop.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tslblTakeDrop});
            this.toolStripTakeDrop.Location = new System.Drawing.Point(0, 50);
            this.toolStripTakeDrop.Name = "toolStripTakeDrop";
            this.toolStripTakeDrop.Padding = new System.Windows.Forms.Padding(1);
            this.toolStripTakeDrop.Size = new System.Drawing.Size(346, 25);
            this.toolStripTakeDrop.TabIndex = 26;
            this.toolStripTakeDrop.Text = "tsMisc";
            // 
            // tslblTakeDrop
            // 
            this.tslblTakeDrop.Name = "tslblTakeDrop";
            this.tslblTakeDrop.Size = new System.Drawing.Size(36, 20);
            this.tslblTakeDrop.Text = "Items";
            this.tslblTakeDrop.ToolTipText = resources.GetString("tslblTakeDrop.ToolTipText");
            // 
            // toolStripFind
            // 
            this.toolStripFind.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripFind.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tscbFind,
            this.tsbClearFind,
            this.toolStripSeparator1,
            this.tsbFindPrev,
            this.tsbFindNext});
            this.toolStripFind.Location = new System.Drawing.Point(0, 75);
            this.toolStripFind.Name = "toolStripFind";
            this.toolStripFind.Padding = new System.Windows.Forms.Padding(1);
            this.toolStripFind.Size = new System.Drawing.Size(346, 25);
            this.toolStripFind.TabIndex = 27;
            this.toolStripFind.Text = "extendedToolStrip1";
            this.toolStripFind.Visible = false;
            // 
            // tscbFind
            // 
            this.tscbFind.Name = "tscbFind";
            this.tscbFind.Size = new System.Drawing.Size(100, 23);
            this.tscbFind.ToolTipText = "Find Item in Item List";
            this.tscbFind.SelectedIndexChanged += new System.EventHandler(this.tscbFind_SelectedIndexChanged);
            this.tscbFind.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tscbFind_KeyDown);
            this.tscbFind.TextChanged += new System.EventHandler(this.tscbFind_TextChanged);
            // 
            // tsbClearFind
            // 
            this.tsbClearFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbClearFind.Enabled = false;
            this.tsbClearFind.Image = global::Crossfire.Properties.Resources.Cancel_16x;
            this.tsbClearFind.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbClearFind.Name = "tsbClearFind";
            this.tsbClearFind.Size = new System.Drawing.Size(23, 20);
            this.tsbClearFind.Text = "Clear Find";
            this.tsbClearFind.Click += new System.EventHandler(this.tsbClearFind_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
            // 
            // tsbFindPrev
            // 
            this.tsbFindPrev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbFindPrev.Enabled = false;
            this.tsbFindPrev.Image = global::Crossfire.Properties.Resources.FindPrevious;
            this.tsbFindPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFindPrev.Name = "tsbFindPrev";
            this.tsbFindPrev.Size = new System.Drawing.Size(23, 20);
            this.tsbFindPrev.Text = "Previous";
            this.tsbFindPrev.Click += new System.EventHandler(this.tsbFindPrev_Click);
            // 
            // tsbFindNext
            // 
            this.tsbFindNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbFindNext.Enabled = false;
            this.tsbFindNext.Image = global::Crossfire.Properties.Resources.FindNext;
            this.tsbFindNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFindNext.Name = "tsbFindNext";
            this.tsbFindNext.Size = new System.Drawing.Size(23, 20);
            this.tsbFindNext.Text = "Next";
            this.tsbFindNext.Click += new System.EventHandler(this.tsbFindNext_Click);
            // 
            // toolStripToggleFind
            // 
            this.toolStripToggleFind.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripToggleFind.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbbFind});
            this.toolStripToggleFind.Location = new System.Drawing.Point(0, 25);
            this.toolStripToggleFind.Name = "toolStripToggleFind";
            this.toolStripToggleFind.Padding = new System.Windows.Forms.Padding(1);
            this.toolStripToggleFind.Size = new System.Drawing.Size(346, 25);
            this.toolStripToggleFind.TabIndex = 28;
            this.toolStripToggleFind.Text = "toolStripToggleFind";
            // 
            // tsbbFind
            // 
            this.tsbbFind.CheckOnClick = true;
            this.tsbbFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbbFind.Image = global::Crossfire.Properties.Resources.QuickFind;
            this.tsbbFind.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbbFind.Name = "tsbbFind";
            this.tsbbFind.Size = new System.Drawing.Size(23, 20);
            this.tsbbFind.Text = "Find";
            // 
            // GamePanelInventoryBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(346, 408);
            this.HideOnClose = true;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "GamePanelInventoryBase";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockRight;
            this.Text = "Inventory";
            this.SizeChanged += new System.EventHandler(this.GamePanelInventory_SizeChanged);
            this.gwContent.ResumeLayout(false);
            this.gwContent.PerformLayout();
            this.toolStripFilterSort.ResumeLayout(false);
            this.toolStripFilterSort.PerformLayout();
            this.toolStripTakeDrop.ResumeLayout(false);
            this.toolStripTakeDrop.PerformLayout();
            this.toolStripFind.ResumeLayout(false);
            this.toolStripFind.PerformLayout();
            this.toolStripToggleFind.ResumeLayout(false);
            this.toolStripToggleFind.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
