/*
 * Shows the player's resistance stats as rows in a list view, each row holding a nested Resistance
 * object in its Tag so it can be found again. When a game instance is attached, its server stat
 * events drive the list: Stats events in the resistance range add, update or remove a row, and
 * BeginStats/EndStats bracket each batch through a SmartControlUpdater. The updater is told of a
 * change only when a row really changed. The resistance display setting decides whether zero
 * values are listed, and changing it rebuilds the rows through DisplayResistances. A list view
 * helper provides the view, sort and group menus for the toolbar, and its state is saved and
 * restored with the panel layout.
 */
using Common.WinForms.ListViewDisplayHelper;
using System.Linq;
using Common.WinForms;
using CrossfireCore.ServerConfig.NewClient;
using TheBlackRoom.System.Extensions;
using TheBlackRoom.WinForms.Extensions;

namespace Crossfire.GamePanels.ResistancePanel
{
	/// <summary>
	/// A GamePanel showing resistances.
	/// </summary>
	[System.ComponentModel.Composition.Export(typeof(GamePanelBase))]
	public class GamePanelResistances : GamePanel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GamePanelResistances"/> class.
		/// </summary>
		public GamePanelResistances()
		{
			// This must run first, because lvResistances and the toolbar items are created here
			// and every helper built below takes the list view.
			InitializeComponent();

			// Only handlers are attached here; server events are subscribed later, when a game
			// instance is added.
			GameInstanceChanged += GamePanel_GameInstanceChanged;
			SettingsManagerChanged += GamePanel_SettingsManagerChanged;

			lvResistances.SetDoubleBuffered(true);

			// The designer turns item tooltips on, and this turns them off at runtime, so each
			// row's tooltip text is shown only through the Show Description action.
			lvResistances.ShowItemToolTips = false;

			listViewHelper = new ListViewDisplayHelper(lvResistances);
			listViewActions = new Common.WinForms.ActionMenuHelper.ListViewActionMenuHelper(lvResistances);
			listViewThemeHelper = new Crossfire.GameSettings.GameSettingsThemeListViewThemeHelper(lvResistances);

			// The view, sorter and grouper entries are registered before the toolbar checks below
			// read the helper's menus.
			SetupListViewHelper();
			SetupActions();

			// The begin and end callbacks use UIThread, so the updater can be driven from a stat
			// event on any thread; the last argument passes whether the panel is shown.
			lvResistancesUpdater = new Crossfire.Utility.SmartControlUpdater<System.Windows.Forms.ListView>
				(
					lvResistances,
					c => c.UIThread(() => c.BeginUpdate()),
					c => c.UIThread(() => c.EndUpdate()),
					c => !IsHidden
				);

			// When a helper menu is null, its toolbar button is hidden instead of being left with
			// no drop-down.
			if (listViewHelper.ViewContextMenu == null)
			{
				tssbView.Visible = false;
			}
			else
			{
				tssbView.DropDown = listViewHelper.ViewContextMenu;
				// The split button starts with the current view's menu image; if there is no
				// current item the image is null.
				tssbView.Image = listViewHelper.CurrentViewMenuItem?.Image;
			}
			if (listViewHelper.SorterContextMenu == null)
			{
				tsddbSort.Visible = false;
			}
			else
			{
				tsddbSort.DropDown = listViewHelper.SorterContextMenu;
			}
			if (listViewHelper.GrouperContextMenu == null)
			{
				tsddbGroup.Visible = false;
			}
			else
			{
				tsddbGroup.DropDown = listViewHelper.GrouperContextMenu;
			}

			RegisterViewToolbar(tsView, true);
		}

		/// <inheritdoc/>
		public override System.Drawing.Image ToolMenuImage => Crossfire.Properties.Resources.Shield_16x;

		/// <inheritdoc/>
		public override System.Windows.Forms.ToolStripItemDisplayStyle ToolBarDisplayStyle => System.Windows.Forms.ToolStripItemDisplayStyle.Image;

		/// <inheritdoc/>
		protected override System.Collections.Generic.IEnumerable<Common.Settings.SettingsPage> SettingsPages
		{
			// gsResistanceDisplay is null until a settings manager has been added.
			get
			{
				yield return gsResistanceDisplay;
			}
		}

		private void GamePanel_GameInstanceChanged(object sender, InstanceChangedEventArgs<GameInstance> e)
		{
			// The same handlers are added on Adding and removed on Removing, so a replaced game
			// instance stops feeding this panel.
			switch (e.Type)
			{
				case ChangeTypes.Adding:
					e.Instance.ServerToClient.Stats += ServerToClient_Stats;
					e.Instance.ServerToClient.BeginStats += ServerToClient_BeginStats;
					e.Instance.ServerToClient.EndStats += ServerToClient_EndStats;
					break;

				case ChangeTypes.Removing:
					e.Instance.ServerToClient.Stats -= ServerToClient_Stats;
					e.Instance.ServerToClient.BeginStats -= ServerToClient_BeginStats;
					e.Instance.ServerToClient.EndStats -= ServerToClient_EndStats;
					break;
			}
		}

		/// <inheritdoc/>
		protected override void ThemeChanged(Crossfire.GameSettings.GameSettingsThemeWindow theme, Common.Settings.SettingChangedEventArgs e)
		{
			base.ThemeChanged(theme, e);
			listViewThemeHelper.Theme = theme;
		}

		/// <inheritdoc/>
		protected override void ClearGamePanel(ClearTypeFlags ClearTypes)
		{
			// ClearTypes is not checked, so every clear removes all rows; later stat events create
			// them again.
			lvResistances.UIThread(() => lvResistances.Items.Clear());
		}

		/// <inheritdoc/>
		protected override void OnShown(System.EventArgs e)
		{
			base.OnShown(e);
			// Only the Details view has columns to resize.
			if (lvResistances.View == System.Windows.Forms.View.Details)
			{
				lvResistances.AutoResizeLastColumn();
			}
		}

		/// <inheritdoc/>
		protected override void OnSizeChanged(System.EventArgs e)
		{
			base.OnSizeChanged(e);

			// This guard covers size changes raised before InitializeComponent has assigned the
			// list view.
			if (lvResistances == null)
			{
				return;
			}

			if (lvResistances.View == System.Windows.Forms.View.Details)
			{
				lvResistances.AutoResizeLastColumn();
			}
		}

		#region ToolStrip Events
		private void tssbView_ButtonClick(object sender, System.EventArgs e)
		{
			if (!(sender is System.Windows.Forms.ToolStripSplitButton ssbButton))
			{
				return;
			}

			// CycleView returns the menu item of the newly selected view, or null, in which case
			// the button image stays unchanged.
			var menuItem = listViewHelper.CycleView();
			if (menuItem != null)
			{
				ssbButton.Image = menuItem.Image;
			}
		}

		private void tssbView_DropDownItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			if (!(sender is System.Windows.Forms.ToolStripSplitButton ssbButton))
			{
				return;
			}

			// Keeps the split button image matched to the view picked from its drop-down.
			ssbButton.Image = e.ClickedItem.Image;
		}
		#endregion

		#region Resistance Events
		private void LvResistances_ViewChanged(object sender, TheBlackRoom.WinForms.Controls.ViewEventArgs e)
		{
			if (e.View == System.Windows.Forms.View.Details)
			{
				lvResistances.AutoResizeLastColumn();
			}
			else if (e.View == System.Windows.Forms.View.SmallIcon)
			{
				// Small icon view is adjusted separately for grouped items; other views need no
				// extra step.
				lvResistances.FixGroupedSmallIconColumns();
			}
		}
		#endregion

		private void ServerToClient_EndStats(object sender, System.EventArgs e)
		{
			// EndStats closes the batch opened by BeginStats, and the returned value is not used.
			_ = lvResistancesUpdater.EndUpdate();
		}

		private void ServerToClient_BeginStats(object sender, System.EventArgs e)
		{
			_ = lvResistancesUpdater.BeginUpdate();
		}

		private void ServerToClient_Stats(object sender, CrossfireCore.ServerInterface.MessageHandler.StatEventArgs e)
		{
			// Only stats from RESIST_PHYSICAL to RESIST_BLIND inclusive are handled, which relies
			// on the enum ordering every resistance between these two.
			if (e.Stat < FirstResistanceStat
			 || e.Stat > LastResistanceStat)
			{
				return;
			}

			// For example, a value of 0 with ShowAllResistances off gives false, so an existing
			// row is removed, while a value of 15 gives true. This reads gsResistanceDisplay, so a
			// settings manager must already have been added.
			var showResistance = gsResistanceDisplay.ShowAllResistances
							  || e.ValueInt16 != 0;

			lvResistances.UIThread(() =>
			{
				// Rows are matched by the Stat in their Tag, so this path keeps at most one row
				// per stat.
				var lvi = lvResistances.Items.OfType<System.Windows.Forms.ListViewItem>().FirstOrDefault(x => x.Tag is Resistance res && res.Stat == e.Stat);

				if (lvi == null)
				{
					if (showResistance)
					{
						// NotifyUpdate is called before the list is changed, so the updater knows
						// this batch touched the control.
						lvResistancesUpdater.NotifyUpdate();

						var resistance = new Resistance() { Stat = e.Stat, Value = e.ValueInt16 };
						lvi = resistance.CreateListViewItem();
						_ = lvResistances.Items.Add(lvi);
						listViewHelper.SetItemGroup(lvi);
						// Sorting after the add puts the new row in its place under the active
						// sorter.
						lvResistances.Sort();
					}
				}
				else
				{
					if (!showResistance)
					{
						lvResistancesUpdater.NotifyUpdate();

						lvResistances.Items.Remove(lvi);
						// A removed row needs no value update or re-sort, so the handler stops
						// here.
						return;
					}

					var resistance = lvi.Tag as Resistance;
					if (resistance == null)
					{
						return;
					}

					// The new value is stored first, because UpdateListViewItem compares the row's
					// text with the new DisplayValue; when the text is the same, the regroup, the
					// sort and NotifyUpdate are all skipped.
					resistance.Value = e.ValueInt16;

					if (resistance.UpdateListViewItem(lvi))
					{
						lvResistancesUpdater.NotifyUpdate();

						listViewHelper.SetItemGroup(lvi);
						lvResistances.Sort();
					}
				}
			}
			);
		}

		/// <summary>
		/// Add or Display resistances.
		/// </summary>
		private void DisplayResistances()
		{
			// Called from a settings change rather than a stat batch, so the list is frozen
			// directly instead of through the updater.
			lvResistances.BeginUpdate();

			// Turning ShowAllResistances on adds a row with value 0 for each missing stat and
			// keeps the values of existing rows. A Resistance is built on every pass but used only
			// when its row is missing.
			if (gsResistanceDisplay.ShowAllResistances)
			{
				// Add all the missing resistances.
				for (var stat = FirstResistanceStat; stat <= LastResistanceStat; stat++)
				{
					var lvi = lvResistances.Items.OfType<System.Windows.Forms.ListViewItem>().FirstOrDefault(x => x.Tag is Resistance res && res.Stat == stat);
					var resistance = new Resistance() { Stat = stat, Value = 0 };

					if (lvi == null)
					{
						lvi = resistance.CreateListViewItem();
						_ = lvResistances.Items.Add(lvi);
						listViewHelper.SetItemGroup(lvi);
					}
				}
				lvResistances.Sort();
			}
			else
			{
				// Remove all the resistances with Zero
				for (var i = lvResistances.Items.Count - 1; i >= 0; i--)
				{
					// The loop runs from the end so RemoveAt never shifts indices not yet visited;
					// rows whose Tag is not a Resistance are kept.
					var resistance = lvResistances.Items[i].Tag as Resistance;
					if (resistance != null && resistance.Value == 0)
					{
						lvResistances.Items.RemoveAt(i);
					}
				}
			}

			lvResistances.EndUpdate();
		}

		private void SetupListViewHelper()
		{
			// The five view entries are added in this order, which is the order they appear in the
			// view menu.
			listViewHelper.AddListViewChangeView("Details", Properties.Resources.ColumnGroup_16x, System.Windows.Forms.View.Details, true);
			listViewHelper.AddListViewChangeView("Large Icon", Properties.Resources.IconViewLarge, System.Windows.Forms.View.LargeIcon, false);
			listViewHelper.AddListViewChangeView("Small Icon", Properties.Resources.IconView_16x, System.Windows.Forms.View.SmallIcon, false);
			listViewHelper.AddListViewChangeView("Tile", Properties.Resources.DetailDataView_16x, System.Windows.Forms.View.Tile, false);
			listViewHelper.AddListViewChangeView("List", Properties.Resources.ListView_16x, System.Windows.Forms.View.List, false);

			// With the designer's two columns, index 0 (Resistance) takes the default branch and
			// gets text sorters only, while index 1 (Percent) takes its own branch and is the only
			// column with groupers.
			for (var i = 0; i < lvResistances.Columns.Count; i++)
			{
				var columnName = lvResistances.Columns[i].Text;

				switch (i)
				{
					case 1:
						// Percent cells hold text formatted by DisplayValue, so this column uses
						// its own percent sorter class instead of the plain column sorter.
						listViewHelper.AddListViewItemSorter(columnName + " (Asc)", Properties.Resources.SortAscending_16x, new ListViewItemPercentColumnSorter(lvResistances, System.Windows.Forms.SortOrder.Ascending, i), i, false);
						listViewHelper.AddListViewItemSorter(columnName + " (Desc)", Properties.Resources.SortDescending_16x, new ListViewItemPercentColumnSorter(lvResistances, System.Windows.Forms.SortOrder.Descending, i), i, false);
						listViewHelper.AddListViewItemGrouper(columnName + " (Asc)", Properties.Resources.GroupSortAscending_16x, new ListViewItemColumnGrouper(lvResistances, System.Windows.Forms.SortOrder.Ascending, i), i, false);
						listViewHelper.AddListViewItemGrouper(columnName + " (Desc)", Properties.Resources.GroupSortDescending_16x, new ListViewItemColumnGrouper(lvResistances, System.Windows.Forms.SortOrder.Descending, i), i, false);
						break;

					default:
						listViewHelper.AddListViewItemSorter(columnName + " (Asc)", Properties.Resources.SortAscending_16x, new ListViewItemColumnSorter(lvResistances, System.Windows.Forms.SortOrder.Ascending, i), i, true);
						listViewHelper.AddListViewItemSorter(columnName + " (Desc)", Properties.Resources.SortDescending_16x, new ListViewItemColumnSorter(lvResistances, System.Windows.Forms.SortOrder.Descending, i), i, false);
						break;
				}
			}

			listViewHelper.AddListViewItemSeparators();
			listViewHelper.AddListViewItemClearGroups("Ungroup", Properties.Resources.GroupSortClear_16x);
		}

		private void SetupActions()
		{
			listViewActions.AddAction
				(
					"Show Description",
					null,
					lvi =>
					{
						// Rows with blank text open nothing; otherwise the row's tooltip text and
						// text, both set from the stat's description, are passed to the message
						// box.
						if (!string.IsNullOrWhiteSpace(lvi.Text))
						{
							Crossfire.Utility.Forms.FormFormattedMessageBox.Show(this, lvi.ToolTipText, lvi.Text);
						}
					},
					Common.WinForms.ActionMenuHelper.ActionShortcuts.Enter | Common.WinForms.ActionMenuHelper.ActionShortcuts.FlagMouseDoubleClick
				);
		}

		private void GamePanel_SettingsManagerChanged(object sender, InstanceChangedEventArgs<Common.Settings.SettingsManager> e)
		{
			switch (e.Type)
			{
				case ChangeTypes.Adding:
					// The page is requested by the key "resistancedisplay"; the Stats handler and
					// SettingsPages depend on this field being set here.
					gsResistanceDisplay = e.Instance.RequestSettingsPage<GameSettingsResistanceDisplay>("resistancedisplay");

					gsResistanceDisplay.SettingChanged += Settings_SettingsChanged;
					break;

				case ChangeTypes.Removing:
					// The handler is detached before the field is cleared, so the old page stops
					// calling DisplayResistances.
					gsResistanceDisplay.SettingChanged -= Settings_SettingsChanged;

					gsResistanceDisplay = null;
					break;
			}
		}

		/// <inheritdoc/>
		protected override System.Collections.Generic.IEnumerable<System.Windows.Forms.Control> ApplyThemeBackgroundColour => base.ApplyThemeBackgroundColour.Concat(lvResistances);

		/// <inheritdoc/>
		protected override System.Collections.Generic.IEnumerable<System.Windows.Forms.Control> ApplyThemeForegroundColour => base.ApplyThemeForegroundColour.Concat(lvResistances);

		/// <inheritdoc/>
		protected override System.Collections.Generic.IEnumerable<System.Windows.Forms.Control> ApplyThemeFont => base.ApplyThemeFont.Concat(lvResistances);

		/// <inheritdoc/>
		protected override System.Collections.Generic.IEnumerable<System.Windows.Forms.ToolStrip> ApplyThemeToolStrip =>
			base
			.ApplyThemeToolStrip
			.Concat(tsView)
			.Concat(listViewHelper.ColumnContextMenus.Values)
			.Concat(listViewHelper.ViewContextMenu)
			.Concat(listViewHelper.SorterContextMenu)
			.Concat(listViewHelper.GrouperContextMenu)
			.Concat(listViewActions.ActionMenu);

		private void Settings_SettingsChanged(object sender, Common.Settings.SettingChangedEventArgs e)
		{
			// Only the resistance page is handled, and the setting name must match the property
			// name ShowAllResistances exactly.
			if (sender == gsResistanceDisplay)
			{
				if (e.SettingName == "ShowAllResistances")
				{
					DisplayResistances();
					return;
				}
			}
		}

		/// <inheritdoc/>
		protected override void SaveCustomLayout(CustomLayoutData layoutData)
		{
			base.SaveCustomLayout(layoutData);

			// The key "lv" must match the one read in LoadCustomLayout.
			layoutData.Save("lv", listViewHelper.SaveState());
		}

		/// <inheritdoc/>
		protected override void LoadCustomLayout(CustomLayoutData layoutData)
		{
			base.LoadCustomLayout(layoutData);

			// When no saved list state exists under "lv", the helper keeps its current view, sort
			// and grouping.
			if (layoutData.Load("lv", out string lv))
			{
				listViewHelper.LoadState(lv);
			}
		}

		/// <inheritdoc/>
		protected override void ResetCustomLayout()
		{
			base.ResetCustomLayout();

			listViewHelper.ResetState();
		}

		/// <inheritdoc/>
		public override void BeforeLoadLayout()
		{
			base.BeforeLoadLayout();

			// This pairs with EndUpdate in AfterLoadLayout, so the two must be called together or
			// the list stays frozen.
			lvResistances.BeginUpdate();
		}

		/// <inheritdoc/>
		public override void AfterLoadLayout()
		{
			base.AfterLoadLayout();

			lvResistances.EndUpdate();
		}

		/// <summary>
		/// These two limits bound the stat range used by both the Stats handler and
		/// DisplayResistances.
		/// </summary>
		private const CharacterStats FirstResistanceStat = CharacterStats.RESIST_PHYSICAL;
		private const CharacterStats LastResistanceStat = CharacterStats.RESIST_BLIND;

		private Common.WinForms.ListViewDisplayHelper.ListViewDisplayHelper listViewHelper;
		private Common.WinForms.ActionMenuHelper.ListViewActionMenuHelper listViewActions;
		/// <summary>
		/// Freezes and redraws the list around a stat batch, and is told through NotifyUpdate when
		/// rows change.
		/// </summary>
		private Crossfire.Utility.SmartControlUpdater<System.Windows.Forms.ListView> lvResistancesUpdater;
		private Crossfire.GameSettings.GameSettingsThemeListViewThemeHelper listViewThemeHelper;
		/// <summary>
		/// Null whenever no settings manager is attached.
		/// </summary>
		private GameSettingsResistanceDisplay gsResistanceDisplay;

		/// <inheritdoc/>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			lvResistances = new Common.WinForms.ListViewExHeaderClick();
			columnHeader1 = new System.Windows.Forms.ColumnHeader();
			columnHeader2 = new System.Windows.Forms.ColumnHeader();
			ilLarge = new System.Windows.Forms.ImageList(components);
			ilSmall = new System.Windows.Forms.ImageList(components);
			tsView = new TheBlackRoom.WinForms.Controls.ExtendedToolStrip();
			tssbView = new System.Windows.Forms.ToolStripSplitButton();
			tsddbSort = new System.Windows.Forms.ToolStripDropDownButton();
			tsddbGroup = new System.Windows.Forms.ToolStripDropDownButton();
			gwContent.SuspendLayout();
			tsView.SuspendLayout();
			SuspendLayout();
			// 
			// gwContent
			// 
			gwContent.Controls.Add(lvResistances);
			gwContent.Controls.Add(tsView);
			gwContent.Size = new System.Drawing.Size(434, 436);
			// 
			// lvResistances
			// 
			lvResistances.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			columnHeader1,
			columnHeader2});
			lvResistances.Dock = System.Windows.Forms.DockStyle.Fill;
			lvResistances.FullRowSelect = true;
			lvResistances.Location = new System.Drawing.Point(0, 25);
			lvResistances.MultiSelect = false;
			lvResistances.Name = "lvResistances";
			lvResistances.ShowItemToolTips = true;
			lvResistances.Size = new System.Drawing.Size(434, 411);
			lvResistances.TabIndex = 4;
			lvResistances.TileSize = new System.Drawing.Size(150, 40);
			lvResistances.UseCompatibleStateImageBehavior = false;
			lvResistances.View = System.Windows.Forms.View.Details;
			lvResistances.ViewChanged += LvResistances_ViewChanged;
			// 
			// columnHeader1
			// 
			columnHeader1.Text = "Resistance";
			columnHeader1.Width = 150;
			// 
			// columnHeader2
			// 
			columnHeader2.Text = "Percent";
			columnHeader2.Width = 50;
			// 
			// ilLarge
			// 
			ilLarge.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			ilLarge.ImageSize = new System.Drawing.Size(48, 48);
			ilLarge.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ilSmall
			// 
			ilSmall.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			ilSmall.ImageSize = new System.Drawing.Size(24, 24);
			ilSmall.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// tsView
			// 
			tsView.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			tsView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			tssbView,
			tsddbSort,
			tsddbGroup});
			tsView.Location = new System.Drawing.Point(0, 0);
			tsView.Name = "tsView";
			tsView.Padding = new System.Windows.Forms.Padding(1);
			tsView.Size = new System.Drawing.Size(434, 25);
			tsView.TabIndex = 7;
			tsView.Text = "tsView";
			// 
			// tssbView
			// 
			tssbView.Image = Crossfire.Properties.Resources.ColumnOption_16x;
			tssbView.ImageTransparentColor = System.Drawing.Color.Magenta;
			tssbView.Name = "tssbView";
			tssbView.Size = new System.Drawing.Size(64, 20);
			tssbView.Text = "View";
			tssbView.ButtonClick += tssbView_ButtonClick;
			tssbView.DropDownItemClicked += tssbView_DropDownItemClicked;
			// 
			// tsddbSort
			// 
			tsddbSort.Image = Crossfire.Properties.Resources.Sort;
			tsddbSort.ImageTransparentColor = System.Drawing.Color.Magenta;
			tsddbSort.Name = "tsddbSort";
			tsddbSort.Size = new System.Drawing.Size(57, 20);
			tsddbSort.Text = "Sort";
			tsddbSort.ToolTipText = "Sort By";
			// 
			// tsddbGroup
			// 
			tsddbGroup.Image = Crossfire.Properties.Resources.Group;
			tsddbGroup.ImageTransparentColor = System.Drawing.Color.Magenta;
			tsddbGroup.Name = "tsddbGroup";
			tsddbGroup.Size = new System.Drawing.Size(69, 20);
			tsddbGroup.Text = "Group";
			tsddbGroup.ToolTipText = "Group By";
			// 
			// GamePanelResistances
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(434, 461);
			HideOnClose = true;
			InitialState = InitialStates.Visible;
			Margin = new System.Windows.Forms.Padding(2);
			Name = "GamePanelResistances";
			ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Float;
			Text = "Resistances";
			gwContent.ResumeLayout(false);
			gwContent.PerformLayout();
			tsView.ResumeLayout(false);
			tsView.PerformLayout();
			ResumeLayout(false);
			PerformLayout();

		}

		/// <summary>
		/// Its ViewChanged event drives the column resize and small icon fix in
		/// LvResistances_ViewChanged.
		/// </summary>
		private Common.WinForms.ListViewExHeaderClick lvResistances;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private TheBlackRoom.WinForms.Controls.ExtendedToolStrip tsView;
		private System.Windows.Forms.ToolStripSplitButton tssbView;
		private System.Windows.Forms.ToolStripDropDownButton tsddbSort;
		private System.Windows.Forms.ToolStripDropDownButton tsddbGroup;
		private System.Windows.Forms.ImageList ilLarge;
		private System.Windows.Forms.ImageList ilSmall;

		#endregion

		/// <summary>
		/// A helper class that manages a resistance and the the <see cref="System.Windows.Forms.ListViewItem"/>.
		/// </summary>
		private class Resistance
		{
			/// <summary>
			/// Gets or sets the stat.
			/// </summary>
			public CharacterStats Stat
			{
				get; set;
			}

			/// <summary>
			/// Gets or sets the value.
			/// </summary>
			public int Value
			{
				// Value is whole percent points: 25 becomes 0.25 and the "P0" format in
				// DisplayValue shows it as a percent with no decimals, in the current culture's
				// style.
				get; set;
			}

			/// <summary>
			/// Gets the display name.
			/// </summary>
			public string DisplayName
			{
				get
				{
					return Stat.GetDescription();
				}
			}

			/// <summary>
			/// Gets the display value.
			/// </summary>
			public string DisplayValue =>
				(Value / 100d).ToString("P0");

			/// <summary>
			/// Creates a new <see cref="System.Windows.Forms.ListViewItem"/> based on the <see cref="Resistance"/>.
			/// </summary>
			/// <returns>The new list view item.</returns>
			public System.Windows.Forms.ListViewItem CreateListViewItem()
			{
				return new System.Windows.Forms.ListViewItem
					(new[]
						{
							DisplayName,
							DisplayValue
						})
				{
					// Setting Tag to this Resistance is what lets the Stats handler and
					// DisplayResistances find a row by its stat.
					Tag = this,
					ToolTipText = DisplayName
				};
			}

			/// <summary>
			/// Update the <see cref="System.Windows.Forms.ListViewItem"/>.
			/// </summary>
			/// <param name="lvi">The <see cref="System.Windows.Forms.ListViewItem"/> to update.</param>
			/// <returns>True if updated.</returns>
			public bool UpdateListViewItem(System.Windows.Forms.ListViewItem lvi)
			{
				// A null item counts as not updated, so the caller skips the regroup and sort.
				if (lvi == null)
				{
					return false;
				}

				// SubItems[1] is the Percent column, and the comparison is on formatted text, so
				// two values that format the same count as unchanged.
				if (lvi.SubItems[1].Text == DisplayValue)
				{
					return false;
				}

				lvi.SubItems[1].Text = DisplayValue;
				return true;
			}
		}
	}
}
