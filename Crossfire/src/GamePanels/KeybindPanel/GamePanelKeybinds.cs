/*
 * Lists every keybind held by the current game instance's keybind manager, one row per binding
 * showing key, modifier, location and command, and lets the user add, edit, delete or send them.
 * Each row's Tag carries a tuple of the binding's location and its KeyBind object, which the edit,
 * delete and send paths use to reach the stored binding. Changes go into the manager's binding
 * store and are mirrored straight into the row, then the affected location is saved. The whole
 * list is rebuilt on load, on a player clear and whenever the manager raises KeybindsChanged. A
 * "bind" local command is registered on each attached instance and opens the add dialog with its
 * parameters as the command.
 */
using Common.WinForms;
using Common.WinForms.ListViewDisplayHelper;
using Crossfire.Keybinding;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TheBlackRoom.System.Extensions;
using TheBlackRoom.WinForms.Extensions;

namespace Crossfire.GamePanels.KeybindPanel
{
    [Export(typeof(GamePanelBase))]
    public partial class GamePanelKeybinds : GamePanelBase
    {
        #region Constants

        /// <summary>
        /// Name of the local command registered with each instance; LocalCommandHandler compares
        /// the incoming command against it.
        /// </summary>
        private const string LocalCommand_Bind = "bind";

        #endregion

        #region Locals

        /// <summary>
        /// Holds the sort and group menu entries built in SetupListViewHelper, assigns each row its
        /// group, and saves and restores sort state as layout data under the key "lv".
        /// </summary>
        private ListViewDisplayHelper listViewHelper;
        /// <summary>
        /// Receives the current theme in ThemeChanged so the list view can be restyled.
        /// </summary>
        private GameSettings.GameSettingsThemeListViewThemeHelper listViewThemeHelper;

        #endregion

        #region Constructor

        public GamePanelKeybinds() : base()
        {
            InitializeComponent();
            // Through this subscription each instance attached to the panel gets the keybind
            // change hook and the bind command; see GamePanel_GameInstanceChanged.
            base.GameInstanceChanged += GamePanel_GameInstanceChanged;

            listViewHelper = new ListViewDisplayHelper(lvKeybinds);
            listViewThemeHelper = new GameSettings.GameSettingsThemeListViewThemeHelper(lvKeybinds);
            // Must run after listViewHelper is created, since it registers every sorter and
            // grouper on that helper.
            SetupListViewHelper();
        }

        #endregion

        #region GamePanel Overrides

        public override Image ToolMenuImage { get { return Properties.Resources.ToggleOfficeKeyboardScheme_16x; } }
        public override ToolStripItemDisplayStyle ToolBarDisplayStyle { get { return ToolStripItemDisplayStyle.ImageAndText; } }

        /// <summary>
        /// Adding subscribes to KeybindsChanged and registers the bind command; Removing undoes
        /// both, so a detached instance stops refreshing this panel and loses the command. Other
        /// change types are ignored.
        /// </summary>
        private void GamePanel_GameInstanceChanged(object sender, InstanceChangedEventArgs<GameInstance> e)
        {
            switch (e.Type)
            {
                case (ChangeTypes.Adding):
                    e.Instance.KeybindManager.KeybindsChanged += KeybindManager_KeybindsChanged;
                    e.Instance.UserCommandManager.RegisterLocalCommand(LocalCommand_Bind, LocalCommandHandler, "Adds a keybind");
                    break;

                case (ChangeTypes.Removing):
                    e.Instance.KeybindManager.KeybindsChanged -= KeybindManager_KeybindsChanged;
                    e.Instance.UserCommandManager.UnregisterLocalCommand(LocalCommand_Bind);
                    break;
            }
        }

        /// <summary>
        /// Only a clear that includes the Player flag rebuilds the list; other flags leave the rows
        /// as they are.
        /// </summary>
        protected override void ClearGamePanel(ClearTypeFlags ClearTypes)
        {
            if (ClearTypes.HasFlag(ClearTypeFlags.Player)) PopulateData();
        }

        /// <summary>
        /// Empty or whitespace parameters do nothing, so a bare "bind" opens no dialog; otherwise
        /// the whole parameter string becomes the dialog's prefilled command.
        /// </summary>
        private void LocalCommandHandler(string Command, string CommandParameters)
        {
            if (Command == LocalCommand_Bind && !string.IsNullOrWhiteSpace(CommandParameters))
            {
                AddNewKeybind(CommandParameters);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The rebuild goes through the UIThread extension because it changes the list view, and
        /// nothing here fixes which thread raises this event.
        /// </summary>
        private void KeybindManager_KeybindsChanged(object sender, KeybindsChangedEventArgs e)
        {
            this.UIThread(() => PopulateData());
        }

        private void GamePanelKeybinds_Load(object sender, EventArgs e)
        {
            PopulateData();
        }

        /// <summary>
        /// Keeps the last column stretched over the remaining width as the panel resizes.
        /// </summary>
        private void GamePanelKeybinds_SizeChanged(object sender, EventArgs e)
        {
            lvKeybinds.AutoResizeLastColumn();
        }

        /// <summary>
        /// Acts on whatever row is selected; with none selected the user just gets the
        /// select-a-binding message.
        /// </summary>
        private void lvKeybinds_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            EditSelectedKeybind();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            EditSelectedKeybind();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DeleteSelectedKeybind();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddNewKeybind();
        }

        /// <summary>
        /// Suppresses the context menu when nothing is selected, so the menu's edit, delete and
        /// send items normally run with a selection.
        /// </summary>
        private void cmsActions_Opening(object sender, CancelEventArgs e)
        {
            if (lvKeybinds.SelectedItems.Count == 0) e.Cancel = true;
        }

        private void editToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EditSelectedKeybind();
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteSelectedKeybind();
        }

        private void sendToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SendSelectedKeybind();
        }

        #endregion

        #region Locals Methods

        #region Data Methods

        /// <summary>
        /// Clears and refills the list from the binding store, walking locations in key order and
        /// each location's bindings in stored order. BeginUpdate and EndUpdate bracket the work so
        /// the list is not redrawn row by row.
        /// </summary>
        private void PopulateData()
        {
            lvKeybinds.BeginUpdate();
            lvKeybinds.Items.Clear();

            foreach (var bind in gameInstance.KeybindManager.BindingStore.OrderBy(x => x.Key))
            {
                foreach (var keybind in bind.Value.KeyBindings)
                {
                    ListViewItem item = new ListViewItem(new string[] {
                        keybind.Key.GetDescription(),
                        keybind.Modifier.GetDescription(),
                        bind.Key.GetDescription(),
                        keybind.Command});

                    lvKeybinds.Items.Add(item);
                    listViewHelper.SetItemGroup(item);
                    // Edit, delete and send cast this Tag back with as to Tuple<KeybindLocations,
                    // KeyBind>, so the tuple's types must match exactly or they receive null.
                    item.Tag = Tuple.Create(bind.Key, keybind);

                    // Bindings with EditMode set are shown in italics; other rows keep the list
                    // view's font.
                    if (keybind.EditMode) item.Font = new Font(this.Font, FontStyle.Italic);
                }
            }

            lvKeybinds.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.HeaderSize);
            lvKeybinds.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
            // The first column ends up sized to its content, and the last column then takes up
            // whatever width remains.
            lvKeybinds.AutoResizeLastColumn();

            // Re-applies the list view's current item sorter to the rebuilt rows.
            lvKeybinds.Sort();

            lvKeybinds.EndUpdate();
        }

        /// <summary>
        /// Opens the edit dialog for the selected row and writes the result back into the store,
        /// the row and the saved bindings.
        /// </summary>
        private void EditSelectedKeybind()
        {
            if (lvKeybinds.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "Please select a binding to edit", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            ListViewItem item = lvKeybinds.SelectedItems[0];
            var RelatedBind = item.Tag as Tuple<KeybindManager.KeybindLocations, KeyBind>;
            var RelatedBindLocation = RelatedBind.Item1;
            var RelatedKeyBind = RelatedBind.Item2;

            // Default-location bindings are read-only here; delete refuses them in the same way.
            if (RelatedBind.Item1 == KeybindManager.KeybindLocations.Default)
            {
                MessageBox.Show(this, "Cannot edit a default keybinding", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The dialog is prefilled with the binding's current values and location so an
            // unchanged OK keeps them.
            using (FormEditKeybinds NewKeybind = new FormEditKeybinds()
            {
                Key = RelatedKeyBind.Key,
                Modifier = RelatedKeyBind.Modifier,
                EditMode = RelatedKeyBind.EditMode,
                Command = RelatedKeyBind.Command,
                BindLocation = RelatedBindLocation
            })
            {
                if (NewKeybind.ShowDialog(this) == DialogResult.OK)
                {
                    // The stored KeyBind object is changed in place, so its entry in the store
                    // updates through the same reference; only a location change needs the store
                    // lists themselves touched.
                    RelatedKeyBind.Key = NewKeybind.Key;
                    RelatedKeyBind.Modifier = NewKeybind.Modifier;
                    RelatedKeyBind.EditMode = NewKeybind.EditMode;
                    RelatedKeyBind.Command = NewKeybind.Command;

                    if (NewKeybind.BindLocation != RelatedBindLocation)
                    {
                        // Moves the same object from the old location's list to the new one, and
                        // rebuilds the Tag so later actions look in the new list.
                        gameInstance.KeybindManager.BindingStore[RelatedBindLocation].KeyBindings.Remove(RelatedKeyBind);
                        gameInstance.KeybindManager.BindingStore[NewKeybind.BindLocation].KeyBindings.Add(RelatedKeyBind);

                        item.Tag = Tuple.Create(NewKeybind.BindLocation, RelatedKeyBind);
                    }

                    item.Text = RelatedKeyBind.Key.GetDescription();
                    item.SubItems[1].Text = RelatedKeyBind.Modifier.GetDescription();
                    item.SubItems[2].Text = NewKeybind.BindLocation.GetDescription();
                    item.SubItems[3].Text = RelatedKeyBind.Command;
                    listViewHelper.SetItemGroup(item);
                    // Setting Font to null on non-EditMode rows restores the list's font, since
                    // the row may have been italic before the edit.
                    if (RelatedKeyBind.EditMode) item.Font = new Font(this.Font, FontStyle.Italic);
                    else item.Font = null;

                    lvKeybinds.Sort();
                    item.Selected = true;
                    item.EnsureVisible();

                    // The new location is always saved; the old one is saved as well only when the
                    // location changed, because removing the binding altered that list too. Moving
                    // a binding between two locations therefore triggers two saves, each with its
                    // own error message.
                    if (!gameInstance.KeybindManager.SaveBindings(NewKeybind.BindLocation))
                    {
                        MessageBox.Show(this, "Failed to save " + NewKeybind.BindLocation.ToString() + " bindings", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    if (NewKeybind.BindLocation != RelatedBindLocation)
                    {
                        if (!gameInstance.KeybindManager.SaveBindings(RelatedBindLocation))
                        {
                            MessageBox.Show(this, "Failed to save " + RelatedBindLocation.ToString() + " bindings", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Command is empty for the Add button and holds the parameters of the bind command. On OK
        /// a new KeyBind goes into the chosen location's list and a matching row is added directly
        /// rather than rebuilding the list.
        /// </summary>
        private void AddNewKeybind(string Command = "")
        {
            using (FormEditKeybinds NewKeybind = new FormEditKeybinds()
            {
                Command = Command
            })
            {
                if (NewKeybind.ShowDialog(this) == DialogResult.OK)
                {
                    KeyBind keyBind = new KeyBind()
                    {
                        Key = NewKeybind.Key,
                        Modifier = NewKeybind.Modifier,
                        EditMode = NewKeybind.EditMode,
                        Command = NewKeybind.Command
                    };

                    gameInstance.KeybindManager.BindingStore[NewKeybind.BindLocation].KeyBindings.Add(keyBind);
                    ListViewItem item = new ListViewItem(new string[] {
                        keyBind.Key.GetDescription(),
                        keyBind.Modifier.GetDescription(),
                        NewKeybind.BindLocation.GetDescription(),
                        keyBind.Command});

                    lvKeybinds.Items.Add(item);
                    listViewHelper.SetItemGroup(item);
                    // Same Tag shape as PopulateData so edit, delete and send work on the new row.
                    item.Tag = Tuple.Create(NewKeybind.BindLocation, keyBind);

                    if (keyBind.EditMode) item.Font = new Font(this.Font, FontStyle.Italic);

                    // Sorting first and then selecting and scrolling to the item leaves the new
                    // row visible wherever the sorter placed it.
                    lvKeybinds.Sort();
                    item.Selected = true;
                    item.EnsureVisible();

                    if (!gameInstance.KeybindManager.SaveBindings(NewKeybind.BindLocation))
                    {
                        MessageBox.Show(this, "Failed to save " + NewKeybind.BindLocation.ToString() + " bindings", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the selected binding from its location's list and its row, after confirmation,
        /// then saves that location.
        /// </summary>
        private void DeleteSelectedKeybind()
        {
            if (lvKeybinds.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "Please select a binding to delete", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var RelatedKeyBind = lvKeybinds.SelectedItems[0].Tag as Tuple<KeybindManager.KeybindLocations, KeyBind>;
            var RelatedBindLocation = RelatedKeyBind.Item1;
            var RelatedBind = RelatedKeyBind.Item2;

            if (RelatedKeyBind.Item1 == KeybindManager.KeybindLocations.Default)
            {
                MessageBox.Show(this, "Cannot delete a default keybinding", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Cancel is the default button, so pressing Enter on the prompt keeps the binding; the
            // command text is shown so the user can see which binding will go.
            if (MessageBox.Show(this, "Are you sure you wish to delete binding?" + Environment.NewLine + Environment.NewLine + RelatedBind.Command, Program.Name, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Cancel) return;
            gameInstance.KeybindManager.BindingStore[RelatedBindLocation].KeyBindings.Remove(RelatedBind);
            // With multi-select off on the list view, the first selected index is the same row
            // whose Tag was read above.
            lvKeybinds.Items.RemoveAt(lvKeybinds.SelectedIndices[0]);

            if (!gameInstance.KeybindManager.SaveBindings(RelatedBindLocation))
            {
                MessageBox.Show(this, "Failed to save " + RelatedBindLocation.ToString() + " bindings", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sends the selected binding's command through the instance's user command manager. Unlike
        /// edit and delete there is no Default-location check, so default bindings can be sent too.
        /// </summary>
        private void SendSelectedKeybind()
        {
            if (lvKeybinds.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "Please select a binding to send", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var RelatedKeyBind = lvKeybinds.SelectedItems[0].Tag as Tuple<KeybindManager.KeybindLocations, KeyBind>;
            var RelatedBind = RelatedKeyBind.Item2;

            gameInstance.UserCommandManager.SendUserCommand(RelatedBind.Command, 0);
        }

        #endregion

        #region Display Methods

        /// <summary>
        /// Builds ascending and descending sort entries and a group entry for every column. Column
        /// 0 also gets a KeybindSorter entry and column 2 groups with KeybindLocationGrouper; those
        /// two are the only entries given the extra true argument.
        /// </summary>
        private void SetupListViewHelper()
        {
            for (int loop = 0; loop < lvKeybinds.Columns.Count; loop++)
            {
                string Text = lvKeybinds.Columns[loop].Text;

                switch (loop)
                {
                    case 0:
                        listViewHelper.AddListViewItemSorter(Text + " (Code)", Properties.Resources.SortAscending_16x, new KeybindSorter(lvKeybinds, SortOrder.Ascending), loop, true);
                        listViewHelper.AddListViewItemSorter(Text + " (Asc)", Properties.Resources.SortAscending_16x, new ListViewItemColumnSorter(lvKeybinds, SortOrder.Ascending, loop), loop);
                        listViewHelper.AddListViewItemSorter(Text + " (Desc)", Properties.Resources.SortDescending_16x, new ListViewItemColumnSorter(lvKeybinds, SortOrder.Descending, loop), loop);

                        listViewHelper.AddListViewItemGrouper(Text, Properties.Resources.GroupSortAscending_16x, new KeybindGrouper(lvKeybinds, SortOrder.Ascending, loop), loop);
                        break;

                    case 2:
                        listViewHelper.AddListViewItemSorter(Text + " (Asc)", Properties.Resources.SortAscending_16x, new ListViewItemColumnSorter(lvKeybinds, SortOrder.Ascending, loop), loop);
                        listViewHelper.AddListViewItemSorter(Text + " (Desc)", Properties.Resources.SortDescending_16x, new ListViewItemColumnSorter(lvKeybinds, SortOrder.Descending, loop), loop);

                        listViewHelper.AddListViewItemGrouper(Text, Properties.Resources.GroupSortAscending_16x, new KeybindLocationGrouper(lvKeybinds, SortOrder.Ascending, loop), loop, true);
                        break;

                    default:
                        listViewHelper.AddListViewItemSorter(Text + " (Asc)", Properties.Resources.SortAscending_16x, new ListViewItemColumnSorter(lvKeybinds, SortOrder.Ascending, loop), loop);
                        listViewHelper.AddListViewItemSorter(Text + " (Desc)", Properties.Resources.SortDescending_16x, new ListViewItemColumnSorter(lvKeybinds, SortOrder.Descending, loop), loop);

                        listViewHelper.AddListViewItemGrouper(Text, Properties.Resources.GroupSortAscending_16x, new ListViewItemColumnGrouper(lvKeybinds, SortOrder.Ascending, loop), loop);
                        break;
                }
            }

            // Added once after the loop, so they come after all the per-column entries.
            listViewHelper.AddListViewItemSeparators();
            listViewHelper.AddListViewItemClearGroups("Ungroup", Properties.Resources.GroupSortClear_16x);
        }

        #endregion

        #endregion

        #region Overrides

        /// <summary>
        /// Adds the list view to the base panel's sets of themed controls; the context menu joins
        /// the themed tool strips below.
        /// </summary>
        protected override IEnumerable<Control> ApplyThemeBackgroundColour { get { return base.ApplyThemeBackgroundColour.Concat(lvKeybinds); } }
        protected override IEnumerable<Control> ApplyThemeForegroundColour { get { return base.ApplyThemeForegroundColour.Concat(lvKeybinds); } }
        protected override IEnumerable<Control> ApplyThemeFont { get { return base.ApplyThemeFont.Concat(lvKeybinds); } }
        protected override IEnumerable<ToolStrip> ApplyThemeToolStrip { get { return base.ApplyThemeToolStrip.Concat(cmsActions); } }

        /// <summary>
        /// The base class applies the shared theme first. The list view helper is given the theme
        /// on every change, while the three buttons are recoloured only when the changed setting is
        /// the button background colour.
        /// </summary>
        protected override void ThemeChanged(GameSettings.GameSettingsThemeWindow theme, Common.Settings.SettingChangedEventArgs e)
        {
            base.ThemeChanged(theme, e);

            listViewThemeHelper.Theme = theme;

            if (e.SettingName == nameof(GameSettings.GameSettingsThemeWindow.ButtonBackgroundColour))
            {
                btnAdd.BackColor = theme.ButtonBackgroundColour;
                btnEdit.BackColor = theme.ButtonBackgroundColour;
                btnDelete.BackColor = theme.ButtonBackgroundColour;
            }
        }

        #endregion

        #region GamePanelBase CustomLayout Overrides

        /// <summary>
        /// Stores the list helper's state under "lv" next to the base panel's layout data.
        /// </summary>
        protected override void SaveCustomLayout(CustomLayoutData layoutData)
        {
            base.SaveCustomLayout(layoutData);
            layoutData.Save("lv", listViewHelper.SaveState());
        }

        protected override void LoadCustomLayout(CustomLayoutData layoutData)
        {
            base.LoadCustomLayout(layoutData);

            // If no "lv" entry was saved, the list keeps its current sort and group state.
            if (layoutData.Load("lv", out string Value1))
            {
                listViewHelper.LoadState(Value1);
            }
        }

        protected override void ResetCustomLayout()
        {
            base.ResetCustomLayout();
            listViewHelper.ResetState();
        }

        /// <summary>
        /// Paired with AfterLoadLayout so the list is not redrawn while a layout is loading; each
        /// BeginUpdate here needs the matching EndUpdate call.
        /// </summary>
        public override void BeforeLoadLayout()
        {
            base.BeforeLoadLayout();
            lvKeybinds.BeginUpdate();
        }

        public override void AfterLoadLayout()
        {
            base.AfterLoadLayout();
            lvKeybinds.EndUpdate();
        }

        #endregion
    }
}
