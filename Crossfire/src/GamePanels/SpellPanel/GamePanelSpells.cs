/*
 * Shows the player's known spells in a dockable WinForms list view, with view, sort and group
 * menus on a toolbar and an action menu for casting, invoking, binding and forgetting spells. When
 * a game instance is attached, the panel subscribes to its spell manager and player manager. Spell
 * add, update and remove events create, edit or delete rows, always on the UI thread. Each row
 * keeps its Spell in Tag, which the row lookups, the path colouring and the actions rely on. Spell
 * faces load asynchronously and are cached by face number in _FaceLookup until a server clear.
 */
using Common.Utility;
using Common.WinForms;
using Common.WinForms.ActionMenuHelper;
using Common.WinForms.ListViewDisplayHelper;
using Crossfire.GameSettings;
using Crossfire.Utility.Forms;
using CrossfireCore.Managers;
using CrossfireCore.Managers.FaceManagement;
using CrossfireCore.Managers.InfoManagement;
using CrossfireCore.Managers.PlayerManagement;
using CrossfireCore.Managers.SpellManagement;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TheBlackRoom.System.Extensions;
using TheBlackRoom.WinForms.Extensions;

namespace Crossfire.GamePanels.SpellPanel
{
	/// <summary>
	/// Exported through MEF as a GamePanelBase, so the panel is discovered by type rather than
	/// created directly.
	/// </summary>
	[Export(typeof(GamePanelBase))]
	public class GamePanelSpells : GamePanel
	{
		/// <summary>
		/// Builds the view, sorter and grouper menus and saves and restores their state for the
		/// custom layout.
		/// </summary>
		private ListViewDisplayHelper listViewHelper;
		private ListViewActionMenuHelper listViewActions;
		private GameSettingsThemeListViewThemeHelper listViewThemeHelper;

		/// <summary>
		/// Maps a server face number to its image index in both ilSmall and ilLarge; it is cleared
		/// together with those image lists so the stored indexes never point past their contents.
		/// </summary>
		private Dictionary<int, int> _FaceLookup = new Dictionary<int, int>();

		/// <summary>
		/// Set only while a theme manager is attached; ThemeListViewItem reads its colours, so
		/// items are recoloured only between the Adding and Removing notifications.
		/// </summary>
		private GameSettingsSpellPanelTheme gsSpellPanelTheme;

		public GamePanelSpells()
		{
			// Must run first, because it creates lvSpell and the toolbar buttons used by every
			// step below.
			this.InitializeComponent();

			this.GameInstanceChanged += GamePanel_GameInstanceChanged;
			this.ThemeManagerChanged += GamePanel_ThemeManagerChanged;

			this.lvSpell.SetDoubleBuffered(true);
			// Replaces the designer's value of true; items still get ToolTipText in
			// SpellManager_DataChanged.
			this.lvSpell.ShowItemToolTips = false;

			this.listViewHelper = new ListViewDisplayHelper(this.lvSpell);
			this.listViewActions = new ListViewActionMenuHelper(this.lvSpell);
			this.listViewThemeHelper = new GameSettingsThemeListViewThemeHelper(this.lvSpell);

			// The menus must exist before the checks below, which hide any toolbar button whose
			// menu the helper did not create.
			this.SetupListViewHelper();
			this.SetupActions();

			if (this.listViewHelper.ViewContextMenu == null)
				this.tssbView.Visible = false;
			else
			{
				this.tssbView.DropDown = this.listViewHelper.ViewContextMenu;
				// Starts the split button with the icon of the current view, matching what
				// tssbView_ButtonClick sets when cycling.
				this.tssbView.Image = this.listViewHelper.CurrentViewMenuItem?.Image;
			}

			if (this.listViewHelper.SorterContextMenu == null)
				this.tsddbSort.Visible = false;
			else
				this.tsddbSort.DropDown = this.listViewHelper.SorterContextMenu;

			if (this.listViewHelper.GrouperContextMenu == null)
				this.tsddbGroup.Visible = false;
			else
				this.tsddbGroup.DropDown = this.listViewHelper.GrouperContextMenu;

			this.RegisterViewToolbar(this.tsView, true);
		}

		#region Properties

		public override Image ToolMenuImage
		{ get { return Properties.Resources.Event_turquoise_16x; } }

		public override ToolStripItemDisplayStyle ToolBarDisplayStyle
		{ get { return ToolStripItemDisplayStyle.ImageAndText; } }

		protected override IEnumerable<Common.Settings.SettingsPage> ThemePages => new Common.Settings.SettingsPage[] { this.gsSpellPanelTheme };

		#endregion

		#region Events

		/// <summary>
		/// Subscribing on Adding and unsubscribing on Removing keeps a replaced game instance from
		/// still raising events into this panel.
		/// </summary>
		private void GamePanel_GameInstanceChanged(object sender, InstanceChangedEventArgs<GameInstance> e)
		{
			switch (e.Type)
			{
				case ChangeTypes.Adding:
					e.Instance.SpellManager.DataChanged += this.SpellManager_DataChanged;
					e.Instance.PlayerManager.DataChanged += this.PlayerManager_DataChanged;
					break;
				case ChangeTypes.Removing:
					e.Instance.SpellManager.DataChanged -= this.SpellManager_DataChanged;
					e.Instance.PlayerManager.DataChanged -= this.PlayerManager_DataChanged;
					break;
			}
		}

		/// <summary>
		/// Only changes to the attune, repel or deny flags trigger a recolour of every row, because
		/// those flags are all ThemeListViewItem reads from the player.
		/// </summary>
		private void PlayerManager_DataChanged(object sender, DataUpdatedEventArgs<Player> e)
		{
			if (e.Modification == DataModificationTypes.Update)
			{
				if (e.WasUpdated("SpellAttune") ||
					e.WasUpdated("SpellRepel") ||
					e.WasUpdated("SpellDeny"))
					this.lvSpell.UIThread(delegate ()
					{
						foreach (ListViewItem i in this.lvSpell.Items)
							this.ThemeListViewItem(i);

						this.lvSpell.Refresh();
					});
			}
		}

		/// <summary>
		/// The spell theme page is requested by the key "spelltheme" and its changes are routed to
		/// Settings_SettingsChanged.
		/// </summary>
		private void GamePanel_ThemeManagerChanged(object sender, InstanceChangedEventArgs<Common.Settings.SettingsManager> e)
		{
			switch (e.Type)
			{
				case ChangeTypes.Adding:
					this.gsSpellPanelTheme = e.Instance.RequestSettingsPage<GameSettingsSpellPanelTheme>("spelltheme");
					this.gsSpellPanelTheme.SettingChanged += Settings_SettingsChanged;
					break;
				case ChangeTypes.Removing:
					this.gsSpellPanelTheme.SettingChanged -= Settings_SettingsChanged;
					this.gsSpellPanelTheme = null;
					break;
			}
		}

		protected override void ThemeChanged(GameSettingsThemeWindow theme, Common.Settings.SettingChangedEventArgs e)
		{
			base.ThemeChanged(theme, e);

			this.listViewThemeHelper.Theme = theme;
		}

		/// <summary>
		/// Every clear empties the rows, but only a server clear also drops the image lists and
		/// face cache, since face numbers belong to a server; other clears keep cached faces for
		/// re-added spells.
		/// </summary>
		protected override void ClearGamePanel(ClearTypeFlags ClearTypes)
		{
			this.lvSpell.UIThread(delegate ()
			{
				this.lvSpell.Items.Clear();

				if (ClearTypes.HasFlag(ClearTypeFlags.Server))
				{
					this.lvSpell.SmallImageList = null;
					this.lvSpell.LargeImageList = null;
					this.ilSmall.Images.Clear();
					this.ilLarge.Images.Clear();
					this._FaceLookup.Clear();
				}
			});
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			this.AdjustView();
		}

		/// <summary>
		/// The null check covers size changes raised before InitializeComponent has created the
		/// list.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			if (this.lvSpell == null)
				return;

			this.AdjustView();
		}

		/// <summary>
		/// Clicking the button part cycles to the next view; if CycleView returns null the icon is
		/// left unchanged.
		/// </summary>
		private void tssbView_ButtonClick(object sender, EventArgs e)
		{
			if (!(sender is ToolStripSplitButton tssb))
				return;

			ToolStripMenuItem tsmiView = listViewHelper.CycleView();
			if (tsmiView != null)
				tssb.Image = tsmiView.Image;
		}

		private void tssbView_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (!(sender is ToolStripSplitButton tssb))
				return;

			tssb.Image = e.ClickedItem.Image;
		}

		private void LvSpell_ViewChanged(object sender, TheBlackRoom.WinForms.Controls.ViewEventArgs e)
		{
			this.AdjustView();
		}

		/// <summary>
		/// Re-lays out the list for the current view; it is called after every change to rows,
		/// size, view or layout.
		/// </summary>
		private void AdjustView()
		{
			if (this.lvSpell.View == View.Details)
			{
				this.lvSpell.AutoResizeLastColumn();
			}
			else if (this.lvSpell.View == View.LargeIcon)
			{
				// Spacing is derived from the large face size, e.g. 48x48 images and a font height
				// of 13 give 48 + 24 = 72 wide and 48 + 52 = 100 high, leaving room for about four
				// lines of label.
				if (this.lvSpell.LargeImageList != null)
					this.lvSpell.SetIconSpacing(this.lvSpell.LargeImageList.ImageSize.Width + this.lvSpell.LargeImageList.ImageSize.Width / 2, this.lvSpell.LargeImageList.ImageSize.Height + this.lvSpell.Font.Height * 4);
				else
					this.lvSpell.SetIconSpacing(100, 40);
			}
			else if (this.lvSpell.View == View.SmallIcon)
			{
				this.lvSpell.FixGroupedSmallIconColumns();
			}
		}

		/// <summary>
		/// Applies one spell change from the spell manager to the list, always on the UI thread;
		/// BeginUpdate and EndUpdate events bracket a batch so redrawing is suspended in between.
		/// </summary>
		private void SpellManager_DataChanged(object sender, DataUpdatedEventArgs<Spell> e)
		{
			this.lvSpell.UIThread(delegate ()
			{
				switch (e.Modification)
				{
					case DataModificationTypes.Add:

						int imageIndex;
						// Falls back to the skill number as text, replaced by the title-cased
						// skill name when the info manager knows it.
						string skill = e.Data.Skill.ToString();
						if (gameInstance.InfoManager?.Skills != null && gameInstance.InfoManager.Skills.TryGetValue(e.Data.Skill, out InfoManager.SkillInfo si))
							skill = si.Name.ToTitleCase();

						// Subitem order must match the designer's column order, because Update
						// writes subitems 2 to 4 by index and the sorters and groupers in
						// SetupListViewHelper address columns by index.
						ListViewItem lvi = new ListViewItem(new string[] {
						e.Data.Name.ToTitleCase(),
						e.Data.Level.ToString(),
						e.Data.Damage.ToString(),
						e.Data.Mana.ToString(),
						e.Data.Grace.ToString(),
						e.Data.CastingTime.ToString(),
						skill,
						this.gameInstance.InfoManager?.GetSpellPath(e.Data.Path)
					});

						// Long descriptions are cut to 1000 characters plus "...", so a
						// 1500-character description shows its first 1000 characters and the
						// ellipsis.
						if (e.Data.Description.Length <= 1000)
							lvi.ToolTipText = e.Data.Description;
						else
							lvi.ToolTipText = e.Data.Description.Substring(0, 1000) + "...";

						ThemeListViewItem(lvi);

						//Face
						if (e.Data.Face != 0)
						{
							// A cached face is reused at once; otherwise the face manager's
							// callback adds the image on the UI thread, caches its index and
							// assigns it to this row.
							if (!_FaceLookup.TryGetValue(e.Data.Face, out imageIndex))
							{
								this.gameInstance.FaceManager.SetFace(e.Data.Face, delegate (Image face)
								{
									this.lvSpell.UIThread(delegate ()
									{
										// Image lists are attached lazily, on the first face that
										// arrives.
										if (this.lvSpell.SmallImageList == null)
											this.lvSpell.SmallImageList = this.ilSmall;
										if (this.lvSpell.LargeImageList == null)
											this.lvSpell.LargeImageList = this.ilLarge;

										imageIndex = this.lvSpell.AddListViewImage(face);
										this._FaceLookup[e.Data.Face] = imageIndex;
										lvi.ImageIndex = imageIndex;
									});
								});
							}
							else
								lvi.ImageIndex = imageIndex;
						}

						// The Spell in Tag is what the Update and Remove lookups,
						// ThemeListViewItem, the actions and drag and drop read back.
						lvi.Tag = e.Data;

						this.lvSpell.Items.Add(lvi);
						// Group and sort are applied after the add so the new row lands in the
						// current grouping and order.
						this.listViewHelper.SetItemGroup(lvi);
						this.lvSpell.Sort();
						this.AdjustView();
						break;
					// Finds the row by SpellTag and refreshes only damage, mana and grace; a row
					// that is not found is ignored, and the other columns keep their values from
					// the Add.
					case DataModificationTypes.Update:
						ListViewItem lvi2 = this.lvSpell.Items.OfType<ListViewItem>().FirstOrDefault(x => (x.Tag as Spell)?.SpellTag == e.Data.SpellTag);
						if (lvi2 == null)
							break;

						lvi2.SubItems[2].Text = e.Data.Damage.ToString();
						lvi2.SubItems[3].Text = e.Data.Mana.ToString();
						lvi2.SubItems[4].Text = e.Data.Grace.ToString();

						this.listViewHelper.SetItemGroup(lvi2);
						this.lvSpell.Sort();
						this.AdjustView();
						break;
					// Removing a row leaves its face image and cache entry in place for later
					// reuse.
					case DataModificationTypes.Remove:
						ListViewItem lvi3 = this.lvSpell.Items.OfType<ListViewItem>().FirstOrDefault(x => (x.Tag as Spell)?.SpellTag == e.Data.SpellTag);
						if (lvi3 == null)
							break;

						this.lvSpell.Items.Remove(lvi3);
						this.AdjustView();
						break;
					case DataModificationTypes.Clear:
						this.lvSpell.Items.Clear();
						break;
					case DataModificationTypes.EndUpdate:
						this.lvSpell.EndUpdate();
						break;
					case DataModificationTypes.BeginUpdate:
						this.lvSpell.BeginUpdate();
						break;
				}
			});
		}

		/// <summary>
		/// Colours a row by the first of attune, repel and deny whose bits overlap the spell's path
		/// and whose theme colour is not Transparent; e.g. a path in both attune and repel with a
		/// Transparent attune colour gets the repel colour. With no match the first subitem's style
		/// is reset. Rows without a Spell tag are left alone.
		/// </summary>
		private void ThemeListViewItem(ListViewItem lvi)
		{
			if (!(lvi?.Tag is Spell spell))
				return;

			if ((spell.Path & gameInstance.PlayerManager.Player.SpellAttune) != 0 && gsSpellPanelTheme.SpellAttune != Color.Transparent)
				lvi.ForeColor = gsSpellPanelTheme.SpellAttune;
			else if ((spell.Path & gameInstance.PlayerManager.Player.SpellRepel) != 0 && gsSpellPanelTheme.SpellRepel != Color.Transparent)
				lvi.ForeColor = gsSpellPanelTheme.SpellRepel;
			else if ((spell.Path & gameInstance.PlayerManager.Player.SpellDeny) != 0 && gsSpellPanelTheme.SpellDeny != Color.Transparent)
				lvi.ForeColor = gsSpellPanelTheme.SpellDeny;
			else
				lvi.SubItems[0].ResetStyle();
		}

		#endregion

		#region ListViewActions

		private void SetupListViewHelper()
		{
			this.listViewHelper.AddListViewChangeView("Details", Properties.Resources.ColumnGroup_16x, View.Details, true);
			this.listViewHelper.AddListViewChangeView("Large Icon", Properties.Resources.IconViewLarge, View.LargeIcon);
			this.listViewHelper.AddListViewChangeView("Small Icon", Properties.Resources.IconView_16x, View.SmallIcon);
			this.listViewHelper.AddListViewChangeView("Tile", Properties.Resources.DetailDataView_16x, View.Tile);
			this.listViewHelper.AddListViewChangeView("List", Properties.Resources.ListView_16x, View.List);

			// Column 0 sorts as text and groups by character, columns 1 to 5 sort numerically, and
			// columns 6 and 7 sort as text; columns 1 to 7 each get ascending and descending
			// groupers.
			for (int i = 0; i < this.lvSpell.Columns.Count; i++)
			{
				string column = this.lvSpell.Columns[i].Text;

				switch (i)
				{
					case 0:
						this.listViewHelper.AddListViewItemSorter(column + " (Asc)", Properties.Resources.SortAscending_16x, new ListViewItemColumnSorter(this.lvSpell, SortOrder.Ascending, i), i, true);
						this.listViewHelper.AddListViewItemSorter(column + " (Desc)", Properties.Resources.SortDescending_16x, new ListViewItemColumnSorter(this.lvSpell, SortOrder.Descending, i), i, false);
						this.listViewHelper.AddListViewItemGrouper(column, Properties.Resources.GroupSortAscending_16x, new ListViewItemCharacterColumnGrouper(this.lvSpell, SortOrder.Ascending, i), i, false);
						break;
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
						this.listViewHelper.AddListViewItemSorter(column + " (Asc)", Properties.Resources.SortAscending_16x, new ListViewItemNumericColumnSorter(this.lvSpell, SortOrder.Ascending, i), i);
						this.listViewHelper.AddListViewItemSorter(column + " (Desc)", Properties.Resources.SortDescending_16x, new ListViewItemNumericColumnSorter(this.lvSpell, SortOrder.Descending, i), i);
						this.listViewHelper.AddListViewItemGrouper(column + " (Asc)", Properties.Resources.GroupSortAscending_16x, new ListViewItemColumnGrouper(this.lvSpell, SortOrder.Ascending, i), i);
						this.listViewHelper.AddListViewItemGrouper(column + " (Desc)", Properties.Resources.GroupSortDescending_16x, new ListViewItemColumnGrouper(this.lvSpell, SortOrder.Descending, i), i);
						break;
					case 6:
					case 7:
						this.listViewHelper.AddListViewItemSorter(column + " (Asc)", Properties.Resources.SortAscending_16x, new ListViewItemColumnSorter(this.lvSpell, SortOrder.Ascending, i), i);
						this.listViewHelper.AddListViewItemSorter(column + " (Desc)", Properties.Resources.SortDescending_16x, new ListViewItemColumnSorter(this.lvSpell, SortOrder.Descending, i), i);
						this.listViewHelper.AddListViewItemGrouper(column + " (Asc)", Properties.Resources.GroupSortAscending_16x, new ListViewItemColumnGrouper(this.lvSpell, SortOrder.Ascending, i), i);
						this.listViewHelper.AddListViewItemGrouper(column + " (Desc)", Properties.Resources.GroupSortDescending_16x, new ListViewItemColumnGrouper(this.lvSpell, SortOrder.Descending, i), i);
						break;
				}
			}

			this.listViewHelper.AddListViewItemSeparators();
			this.listViewHelper.AddListViewItemClearGroups("Ungroup", Properties.Resources.GroupSortClear_16x);
		}

		/// <summary>
		/// Prompts according to the spell's usage: 1 needs the exact name of a known spell, 2 takes
		/// an optional argument, and 3 needs a non-blank one. Null means cancelled or invalid, and
		/// an empty string means invoke without an argument. Any other usage returns an empty
		/// string without prompting. The result is trimmed, so a blank answer to usage 2 becomes
		/// empty.
		/// </summary>
		private string GetSpellArgument(Spell spell)
		{
			string spellArg = string.Empty;

			switch (spell.Usage)
			{
				case 1:
					spellArg = FormPromptString.PromptString(this, "Enter name of another spell");

					if (string.IsNullOrWhiteSpace(spellArg))
						return null;

					if (!gameInstance.SpellManager.Any(x => x.Name == spellArg))
						return null;
					break;
				case 2:
					spellArg = FormPromptString.PromptString(this, "Enter spell argument or leave blank");

					if (spellArg == null)
						return null;
					break;
				case 3:
					spellArg = FormPromptString.PromptString(this, "Enter spell argument");

					if (string.IsNullOrWhiteSpace(spellArg))
						return null;
					break;
			}

			return spellArg.Trim();
		}

		/// <summary>
		/// Builds the action menu for a Spell. Enter or a double-click casts it, and the same keys
		/// with Shift invoke it with an argument chosen from its usage.
		/// </summary>
		private void SetupActions()
		{
			this.listViewActions.AddAction("Cast Spell", null, delegate (Spell spell)
			{
				this.gameInstance.UserCommandManager.SendCastSpell(spell.SpellTag);
			}, ActionShortcuts.Enter | ActionShortcuts.FlagMouseDoubleClick);
			this.listViewActions.AddAction("Invoke Spell", null, delegate (Spell spell)
			{
				string spellArg = GetSpellArgument(spell);

				// A null argument means the prompt was cancelled or invalid, so nothing is invoked;
				// an empty one means the spell is invoked without an argument.
				if (spellArg == null)
					return;

				if (string.IsNullOrEmpty(spellArg))
					this.gameInstance.UserCommandManager.SendInvokeSpell(spell.SpellTag);
				else
					this.gameInstance.UserCommandManager.SendInvokeSpell(spell.SpellTag, spellArg);
			}, ActionShortcuts.Enter | ActionShortcuts.FlagMouseDoubleClick | ActionShortcuts.FlagShiftKey);
			// Unlike Invoke Spell, this skips the usage checks and accepts any text, with blank
			// meaning no argument.
			this.listViewActions.AddAction("Invoke Spell with Freeform Argument", null, delegate (Spell spell)
			{
				string spellArg = FormPromptString.PromptString(this, "Enter spell argument or leave blank");

				if (spellArg == null)
					return;

				if (string.IsNullOrEmpty(spellArg))
					this.gameInstance.UserCommandManager.SendInvokeSpell(spell.SpellTag);
				else
					this.gameInstance.UserCommandManager.SendInvokeSpell(spell.SpellTag, spellArg);
			});
			this.listViewActions.AddSeparator();
			this.listViewActions.AddAction("Show Description", null, delegate (Spell spell)
			{
				FormFormattedMessageBox.Show(this, spell.Description, spell.Name.ToTitleCase());
			}, ActionShortcuts.Delete);
			this.listViewActions.AddSeparator();
			// Keybinds are created by sending the server a "bind" user command containing the
			// spell name.
			this.listViewActions.AddAction("Add Keybind: Cast <Spell>", null, delegate (Spell spell)
			{
				this.gameInstance.UserCommandManager.SendUserCommand("bind cast {0}", spell.Name);
			});
			this.listViewActions.AddAction("Add Keybind: Invoke <Spell>", null, delegate (Spell spell)
			{
				string spellArg = GetSpellArgument(spell);

				// As with Invoke Spell, a null argument from a cancel adds no keybind; an empty one
				// adds the plain "bind invoke" keybind.
				if (spellArg == null)
					return;

				if (string.IsNullOrEmpty(spellArg))
					this.gameInstance.UserCommandManager.SendUserCommand("bind invoke {0}", spell.Name);
				else
					this.gameInstance.UserCommandManager.SendUserCommand("bind invoke {0} {1}", spell.Name, spellArg);
			});
			// Like the freeform invoke, the argument is taken as typed, and a blank one gives the
			// plain invoke binding.
			this.listViewActions.AddAction("Add Keybind: Invoke <Spell> <Argument>", null, delegate (Spell spell)
			{
				string spellArg = FormPromptString.PromptString(this, "Enter spell argument or leave blank");

				if (spellArg == null)
					return;

				if (string.IsNullOrEmpty(spellArg))
					this.gameInstance.UserCommandManager.SendUserCommand("bind invoke {0}", spell.Name);
				else
					this.gameInstance.UserCommandManager.SendUserCommand("bind invoke {0} {1}", spell.Name, spellArg);
			});
			this.listViewActions.AddSeparator();
			// Only an explicit Cancel aborts; OK sends the forget command by spell name.
			this.listViewActions.AddAction("Forget Spell", null, delegate (Spell spell)
			{
				if (MessageBox.Show(this, "Are you sure you want to forget " + spell.Name + "?",
				Program.Name, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
					return;

				this.gameInstance.UserCommandManager.SendUserCommand("forget_spell {0}", spell.Name);
			});
		}

		#endregion

		#region IThemeable

		/// <summary>
		/// The list view, toolbar and every helper menu are added so that theme colours and fonts
		/// reach the drop-down and context menus too.
		/// </summary>
		protected override IEnumerable<Control> ApplyThemeBackgroundColour => base.ApplyThemeBackgroundColour.Concat(lvSpell);
		protected override IEnumerable<Control> ApplyThemeForegroundColour => base.ApplyThemeForegroundColour.Concat(lvSpell);
		protected override IEnumerable<Control> ApplyThemeFont => base.ApplyThemeFont.Concat(lvSpell);
		protected override IEnumerable<ToolStrip> ApplyThemeToolStrip => base.ApplyThemeToolStrip.Concat(tsView)
			.Concat(listViewHelper.ColumnContextMenus.Values)
			.Concat(listViewHelper.ViewContextMenu)
			.Concat(listViewHelper.SorterContextMenu)
			.Concat(listViewHelper.GrouperContextMenu)
			.Concat(this.listViewActions.ActionMenu);
		#endregion

		#region Settings

		/// <summary>
		/// Only the three path colour settings on this panel's own theme page trigger a recolour of
		/// every row.
		/// </summary>
		private void Settings_SettingsChanged(object sender, Common.Settings.SettingChangedEventArgs e)
		{
			if (sender == this.gsSpellPanelTheme)
			{
				switch (e.SettingName)
				{
					case "SpellAttune":
					case "SpellRepel":
					case "SpellDeny":
						foreach (ListViewItem i in this.lvSpell.Items)
							this.ThemeListViewItem(i);

						this.lvSpell.Refresh();
						break;
				}
			}
		}

		#endregion

		#region CustomLayout

		/// <summary>
		/// The list view state is stored under "lv", and LoadCustomLayout applies it only when that
		/// key is present.
		/// </summary>
		protected override void SaveCustomLayout(CustomLayoutData layoutData)
		{
			base.SaveCustomLayout(layoutData);

			layoutData.Save("lv", this.listViewHelper.SaveState());
		}

		protected override void LoadCustomLayout(CustomLayoutData layoutData)
		{
			base.LoadCustomLayout(layoutData);

			if (layoutData.Load("lv", out string lvState))
				this.listViewHelper.LoadState(lvState);
		}

		protected override void ResetCustomLayout()
		{
			base.ResetCustomLayout();

			this.listViewHelper.ResetState();
		}

		#endregion

		#region DockPanelSuite

		/// <summary>
		/// Redrawing is suspended while the dock layout loads and resumed in AfterLoadLayout, which
		/// also re-lays out the list.
		/// </summary>
		public override void BeforeLoadLayout()
		{
			base.BeforeLoadLayout();

			this.lvSpell.BeginUpdate();
		}

		public override void AfterLoadLayout()
		{
			base.AfterLoadLayout();

			this.lvSpell.EndUpdate();
			this.AdjustView();
		}

		#endregion

		/// <summary>
		/// Dragging a row carries its Spell object with a Link effect, so a drop target receives
		/// the spell itself rather than text.
		/// </summary>
		private void lvSpell_ItemDrag(object sender, ItemDragEventArgs e)
		{
			if (e.Item is ListViewItem lvi &&
				lvi.Tag is Spell spell)
				this.lvSpell.DoDragDrop(spell, DragDropEffects.Link);
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
				this.components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lvSpell = new Common.WinForms.ListViewExHeaderClick();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.ilLarge = new System.Windows.Forms.ImageList(this.components);
			this.ilSmall = new System.Windows.Forms.ImageList(this.components);
			this.tsView = new TheBlackRoom.WinForms.Controls.ExtendedToolStrip();
			this.tssbView = new System.Windows.Forms.ToolStripSplitButton();
			this.tsddbSort = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsddbGroup = new System.Windows.Forms.ToolStripDropDownButton();
			this.gwContent.SuspendLayout();
			this.tsView.SuspendLayout();
			this.SuspendLayout();
			// 
			// gwContent
			// 
			this.gwContent.Controls.Add(this.lvSpell);
			this.gwContent.Controls.Add(this.tsView);
			this.gwContent.Size = new System.Drawing.Size(734, 386);
			// 
			// lvSpell
			// 
			this.lvSpell.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1,
			this.columnHeader2,
			this.columnHeader3,
			this.columnHeader4,
			this.columnHeader5,
			this.columnHeader6,
			this.columnHeader7,
			this.columnHeader8});
			this.lvSpell.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvSpell.FullRowSelect = true;
			this.lvSpell.Location = new System.Drawing.Point(0, 25);
			this.lvSpell.MultiSelect = false;
			this.lvSpell.Name = "lvSpell";
			this.lvSpell.ShowItemToolTips = true;
			this.lvSpell.Size = new System.Drawing.Size(734, 361);
			this.lvSpell.TabIndex = 4;
			this.lvSpell.TileSize = new System.Drawing.Size(150, 60);
			this.lvSpell.UseCompatibleStateImageBehavior = false;
			this.lvSpell.View = System.Windows.Forms.View.Details;
			this.lvSpell.ViewChanged += new System.EventHandler<TheBlackRoom.WinForms.Controls.ViewEventArgs>(this.LvSpell_ViewChanged);
			this.lvSpell.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvSpell_ItemDrag);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Spell Name";
			this.columnHeader1.Width = 150;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Level";
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Damage";
			this.columnHeader3.Width = 67;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Mana";
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Grace";
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Cast Time";
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "Skill";
			// 
			// columnHeader8
			// 
			this.columnHeader8.Text = "Path";
			// 
			// ilLarge
			// 
			this.ilLarge.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilLarge.ImageSize = new System.Drawing.Size(48, 48);
			this.ilLarge.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ilSmall
			// 
			this.ilSmall.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilSmall.ImageSize = new System.Drawing.Size(24, 24);
			this.ilSmall.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// tsView
			// 
			this.tsView.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tssbView,
			this.tsddbSort,
			this.tsddbGroup});
			this.tsView.Location = new System.Drawing.Point(0, 0);
			this.tsView.Name = "tsView";
			this.tsView.Padding = new System.Windows.Forms.Padding(1);
			this.tsView.Size = new System.Drawing.Size(734, 25);
			this.tsView.TabIndex = 6;
			this.tsView.Text = "tsView";
			// 
			// tssbView
			// 
			this.tssbView.Image = Properties.Resources.ColumnOption_16x;
			this.tssbView.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tssbView.Name = "tssbView";
			this.tssbView.Size = new System.Drawing.Size(64, 20);
			this.tssbView.Text = "View";
			this.tssbView.ButtonClick += new System.EventHandler(this.tssbView_ButtonClick);
			this.tssbView.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tssbView_DropDownItemClicked);
			// 
			// tsddbSort
			// 
			this.tsddbSort.Image = Properties.Resources.Sort;
			this.tsddbSort.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsddbSort.Name = "tsddbSort";
			this.tsddbSort.Size = new System.Drawing.Size(57, 20);
			this.tsddbSort.Text = "Sort";
			this.tsddbSort.ToolTipText = "Sort By";
			// 
			// tsddbGroup
			// 
			this.tsddbGroup.Image = Properties.Resources.Group;
			this.tsddbGroup.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsddbGroup.Name = "tsddbGroup";
			this.tsddbGroup.Size = new System.Drawing.Size(69, 20);
			this.tsddbGroup.Text = "Group";
			this.tsddbGroup.ToolTipText = "Group By";
			// 
			// GamePanelSpells
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(734, 411);
			this.HideOnClose = true;
			this.InitialState = GamePanelBase.InitialStates.Hidden;
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "GamePanelSpells";
			this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Float;
			this.Text = "Spell Book";
			this.gwContent.ResumeLayout(false);
			this.gwContent.PerformLayout();
			this.tsView.ResumeLayout(false);
			this.tsView.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private Common.WinForms.ListViewExHeaderClick lvSpell;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private TheBlackRoom.WinForms.Controls.ExtendedToolStrip tsView;
		private System.Windows.Forms.ToolStripSplitButton tssbView;
		private System.Windows.Forms.ToolStripDropDownButton tsddbSort;
		private System.Windows.Forms.ToolStripDropDownButton tsddbGroup;
		private System.Windows.Forms.ImageList ilSmall;
		private System.Windows.Forms.ImageList ilLarge;

		#endregion
	}
}
