/*
 * Shows the player's skills in a dockable list view with columns for name, level, experience and
 * the experience needed for the next level, and offers actions to use, ready or bind a skill.
 * Skill data arrives from the game instance's skill manager as add, update, remove and clear
 * events. Each event is marshalled onto the UI thread and turned into a list item whose Tag holds
 * the Skill. Skill names, faces and the experience table come from the info manager. Faces are
 * fetched asynchronously and cached by face number in _FaceLookup, so later skills with the same
 * face reuse its image index. A list view display helper supplies the view, sort and group menus,
 * and its state is saved and restored with the panel layout.
 */
using Common;
using Common.Settings;
using Common.Utility;
using Common.WinForms;
using Common.WinForms.ActionMenuHelper;
using Common.WinForms.ListViewDisplayHelper;
using Crossfire;
using Crossfire.GameSettings;
using Crossfire.Utility.Forms;
using CrossfireCore;
using ServerConfig = CrossfireCore.ServerConfig;
using CrossfireCore.Managers;
using CrossfireCore.Managers.InfoManagement;
using CrossfireCore.Managers.SkillManagement;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TheBlackRoom.System.Extensions;
using TheBlackRoom.WinForms.Controls;
using TheBlackRoom.WinForms.Extensions;
using WeifenLuo.WinFormsUI.Docking;
using SkillInfo = CrossfireCore.Managers.InfoManagement.InfoManager.SkillInfo;

namespace Crossfire.GamePanels.SkillPanel
{
    /// <summary>
    /// Exported as a GamePanelBase so that MEF composition can discover and create this panel
    /// alongside the other game panels.
    /// </summary>
    [Export(typeof(GamePanelBase))]
    public class GamePanelSkills : GamePanel
    {
        #region Fields
        /// <summary>
        /// Owns the view, sort and group menus for lvSkill and persists the chosen entries through
        /// SaveState and LoadState.
        /// </summary>
        private ListViewDisplayHelper listViewHelper = null;
        /// <summary>
        /// Holds the per-item actions built in SetupActions. Each action receives the Skill stored
        /// in the selected item's Tag.
        /// </summary>
        private ListViewActionMenuHelper listViewActions = null;
        /// <summary>
        /// Applies the window theme passed in by ThemeChanged to lvSkill.
        /// </summary>
        private GameSettingsThemeListViewThemeHelper listViewThemeHelper = null;
        /// <summary>
        /// Settings page that decides whether experience gains and losses are reported as client
        /// messages. It is null until a settings manager is added and becomes null again after that
        /// manager is removed.
        /// </summary>
        private GameSettingsSkillDisplay gsSkillDisplay = null;

        private IContainer components;
        private ListViewExHeaderClick lvSkill;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ExtendedToolStrip tsView;
        private ToolStripSplitButton tssbView;
        private ToolStripDropDownButton tsddbSort;
        private ToolStripDropDownButton tsddbGroup;
        /// <summary>
        /// Holds the 48x48 images for the large icon view. It is attached to lvSkill only when the
        /// first face arrives, and its image size drives the icon spacing in AdjustView.
        /// </summary>
        private ImageList ilLarge;
        /// <summary>
        /// Holds the 24x24 images for the other views. It is attached together with ilLarge when a
        /// face arrives and detached with it on a server clear.
        /// </summary>
        private ImageList ilSmall;
        private ColumnHeader columnHeader4;

        /// <summary>
        /// Maps a server face number to the image index it was given, so skills that share a face
        /// reuse that index. It is cleared together with both image lists on a server clear, which
        /// keeps every cached index pointing at a real image.
        /// </summary>
        private Dictionary<uint, int> _FaceLookup = new Dictionary<uint, int>();
        #endregion

        #region Constructors
        /// <summary>
        /// InitializeComponent has to run first because the helpers wrap lvSkill. Item tooltips are
        /// switched off here after the designer switched them on, even though each item still gets
        /// ToolTipText. The view, sort and group menus are read only after SetupListViewHelper has
        /// registered their entries, and a menu the helper left null hides its toolbar button.
        /// </summary>
        public GamePanelSkills() : base()
        {
            this.InitializeComponent();

            this.GameInstanceChanged += GamePanel_GameInstanceChanged;
            this.SettingsManagerChanged += GamePanel_SettingsManagerChanged;

            this.lvSkill.SetDoubleBuffered(true);
            this.lvSkill.ShowItemToolTips = false;

            this.listViewHelper = new ListViewDisplayHelper(this.lvSkill);
            this.listViewActions = new ListViewActionMenuHelper(this.lvSkill);
            this.listViewThemeHelper = new GameSettingsThemeListViewThemeHelper(this.lvSkill);

            this.SetupListViewHelper();
            this.SetupActions();

            if (listViewHelper.ViewContextMenu != null)
            {
                tssbView.DropDown = listViewHelper.ViewContextMenu;
                // The button shows the icon of the current view, or no icon if the helper reports
                // no current view item.
                tssbView.Image = listViewHelper.CurrentViewMenuItem?.Image;
            }
            else
            {
                tssbView.Visible = false;
            }

            if (listViewHelper.SorterContextMenu != null)
            {
                tsddbSort.DropDown = listViewHelper.SorterContextMenu;
            }
            else
            {
                tsddbSort.Visible = false;
            }

            if (listViewHelper.GrouperContextMenu != null)
            {
                tsddbGroup.DropDown = listViewHelper.GrouperContextMenu;
            }
            else
            {
                tsddbGroup.Visible = false;
            }

            this.RegisterViewToolbar(this.tsView, true);
        }
        #endregion

        #region Overrides
        public override Image ToolMenuImage => Properties.Resources.DataMining_16x;

        public override ToolStripItemDisplayStyle ToolBarDisplayStyle => ToolStripItemDisplayStyle.ImageAndText;

        /// <summary>
        /// The work runs on the UI thread because clears can be requested from other threads. Every
        /// clear empties the items. A server clear also detaches and empties both image lists and
        /// the face cache. AdjustView then falls back to fixed spacing until the next face
        /// reattaches the lists.
        /// </summary>
        protected override void ClearGamePanel(ClearTypeFlags ClearTypes)
        {
            this.lvSkill.UIThread(() =>
            {
                this.lvSkill.Items.Clear();

                if (ClearTypes.HasFlag(ClearTypeFlags.Server))
                {
                    this.lvSkill.SmallImageList = null;
                    this.lvSkill.LargeImageList = null;
                    this.ilSmall.Images.Clear();
                    this.ilLarge.Images.Clear();
                    this._FaceLookup.Clear();
                }
            });
        }

        /// <summary>
        /// Fits the column width or icon spacing for the initial view once the panel is first
        /// shown.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            this.AdjustView();
        }

        /// <summary>
        /// A size change can be raised before InitializeComponent has created the list view, so the
        /// guard skips the adjustment then.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            if (this.lvSkill == null)
            {
                return;
            }

            this.AdjustView();
        }
        #endregion

        #region ISettingsInstanceHandler
        /// <summary>
        /// Exposes the skill display page to the settings system. The array holds null until a
        /// settings manager has supplied the page.
        /// </summary>
        protected override IEnumerable<SettingsPage> SettingsPages => new SettingsPage[] { this.gsSkillDisplay };
        #endregion

        #region Event Handlers
        /// <summary>
        /// Follows the game instance so that only the current instance's skill manager feeds this
        /// panel. Unsubscribing on removal stops events from an instance that is being replaced.
        /// </summary>
        private void GamePanel_GameInstanceChanged(object sender, InstanceChangedEventArgs<GameInstance> e)
        {
            switch (e.Type)
            {
                case ChangeTypes.Adding:
                    e.Instance.SkillManager.DataChanged += SkillManager_DataChanged;
                    break;
                case ChangeTypes.Removing:
                    e.Instance.SkillManager.DataChanged -= SkillManager_DataChanged;
                    break;
            }
        }

        protected override void ThemeChanged(GameSettingsThemeWindow theme, SettingChangedEventArgs e)
        {
            base.ThemeChanged(theme, e);

            this.listViewThemeHelper.Theme = theme;
        }
        #endregion

        /// <summary>
        /// Applies one skill change to the list on the UI thread. Items are matched to skills by
        /// the SkillID of the Skill kept in their Tag. After an add or update, the item is
        /// regrouped and the list re-sorted so it lands where the chosen sorter and grouper put it,
        /// and AdjustView refits the columns or icon spacing.
        /// </summary>
        private void SkillManager_DataChanged(object sender, DataUpdatedEventArgs<Skill> e)
        {
            this.lvSkill.UIThread(delegate ()
            {
                switch (e.Modification)
                {
                    case DataModificationTypes.Add:
                        
                        // Until the info manager has an entry for this skill, the numeric skill ID
                        // serves as the name and 0 as the next-level XP.
                        string sname = e.Data.SkillID.ToString();
                        ulong next_level_xp = 0;
                        SkillInfo skillInfo = null;
                        int imageIndex = -1;

                        if (gameInstance.InfoManager?.Skills != null)
                        {
                            if (gameInstance.InfoManager.Skills.TryGetValue(e.Data.SkillID, out skillInfo))
                            {
                                sname = skillInfo.Name.ToTitleCase();

                                if (gameInstance.InfoManager?.ExperienceTable != null)
                                {
                                    // The table is indexed by level, so a skill at level 5 shows
                                    // entry 6. The update path subtracts the current value from
                                    // that same entry to report how much experience is left.
                                    next_level_xp = this.gameInstance.InfoManager.ExperienceTable[e.Data.Level + 1];
                                }
                                
                            }
                        }

                        ListViewItem lvi = new ListViewItem(
                            new string[]
                            {
                                sname,
                                e.Data.Level.ToString(),
                                string.Format("{0:n0}", e.Data.Value),
                                string.Format("{0:n0}", next_level_xp),
                            },
                            imageIndex
                        );

                        lvi.ToolTipText = sname;

                        // A zero face skips the image. A cached face is applied at once. Otherwise
                        // the face manager is asked for it, and its callback, marshalled back to
                        // the UI thread, attaches the image lists if needed, adds the image,
                        // caches its index and sets it on the item, which by then is already in
                        // the list.
                        if (skillInfo != null && skillInfo.Face != 0)
                        {
                            if (!this._FaceLookup.TryGetValue(skillInfo.Face, out imageIndex))
                            {
                                this.gameInstance.FaceManager.SetFace(skillInfo.Face, delegate (Image face)
                                {
                                    this.lvSkill.UIThread(delegate 
                                    {
                                        if (this.lvSkill.SmallImageList == null)
                                        {
                                            this.lvSkill.SmallImageList = this.ilSmall;
                                        }

                                        if (this.lvSkill.LargeImageList == null)
                                        {
                                            this.lvSkill.LargeImageList = this.ilLarge;
                                        }

                                        imageIndex = this.lvSkill.AddListViewImage(face);
                                        this._FaceLookup[skillInfo.Face] = imageIndex;
                                        lvi.ImageIndex = imageIndex;
                                    });
                                });
                            }
                            else
                            {
                                lvi.ImageIndex = imageIndex;
                            }
                        }

                        // Update, Remove, the actions and dragging all use this Tag to find the
                        // Skill behind an item.
                        lvi.Tag = e.Data;
                        this.lvSkill.Items.Add(lvi);

                        this.listViewHelper.SetItemGroup(lvi);

                        this.lvSkill.Sort();
                        this.AdjustView();

                        break;

                    case DataModificationTypes.Update:

                        // This is a linear search over the items, and an update for a skill that
                        // was never added is ignored.
                        ListViewItem lviUpdate = this.lvSkill.Items.OfType<ListViewItem>().FirstOrDefault(x => (x.Tag as Skill)?.SkillID == e.Data.SkillID);

                        if (lviUpdate != null)
                        {
                            string text = e.Data.SkillID.ToString();                          
                            ulong next = 0;
                            SkillInfo skillInfo2 = null;

                            int imageIndexUpdate = -1;

                            if (gameInstance.InfoManager?.Skills != null)
                            {
                                if (gameInstance.InfoManager.Skills.TryGetValue(e.Data.SkillID, out skillInfo2))
                                {
                                    text = skillInfo2.Name.ToTitleCase();

                                    if (gameInstance.InfoManager?.ExperienceTable != null)
                                    {
                                        next = this.gameInstance.InfoManager.ExperienceTable[e.Data.Level + 1];
                                    }
                                    
                                    // Faces are requested only while the item has no image. Once
                                    // an index is set, later updates leave the image alone.
                                    if (lviUpdate.ImageIndex == -1)
                                    {
                                        if (skillInfo2.Face != 0)
                                        {
                                            if (!this._FaceLookup.TryGetValue(skillInfo2.Face, out imageIndexUpdate))
                                            {
                                                this.gameInstance.FaceManager.SetFace(skillInfo2.Face, delegate (Image face)
                                                {               
                                                    this.lvSkill.UIThread(delegate
                                                    {
                                                        if (this.lvSkill.SmallImageList == null)
                                                        {
                                                            this.lvSkill.SmallImageList = this.ilSmall;
                                                        }

                                                        if (this.lvSkill.LargeImageList == null)
                                                        {
                                                            this.lvSkill.LargeImageList = this.ilLarge;
                                                        }

                                                        imageIndexUpdate = this.lvSkill.AddListViewImage(face);
                                                        this._FaceLookup[skillInfo2.Face] = imageIndexUpdate;
                                                        lviUpdate.ImageIndex = imageIndexUpdate;
                                                    });
                                                });
                                            }
                                            else
                                            {
                                                lviUpdate.ImageIndex = imageIndexUpdate;
                                            }
                                        }
                                    }
                                }
                            }

                            #region Display updates
                            // Messages are posted only when the value changed and the matching
                            // display setting is on. For example, OldValue 1,000, Value 1,200 and
                            // a next-level entry of 1,500 at level 5 give "increased by 200 xp
                            // (300 xp to level 6)". A drop from 1,000 to 900 gives "decreased by
                            // 100 xp (1,000 to 900)".
                            if (e.Data.OldValue != e.Data.Value)
                            {
                                if (this.gsSkillDisplay.DisplaySkillIncreases && e.Data.Value > e.Data.OldValue)
                                {
                                    if (gameInstance.InfoManager?.ExperienceTable != null)
                                    {
                                        next = this.gameInstance.InfoManager.ExperienceTable[e.Data.Level + 1];

                                        this.gameInstance.MessageManager.AddClientMessage(string.Format("{0} skill increased by {1:N0} xp ({2:N0} xp to level {3})", text, e.Data.Value - e.Data.OldValue, next - e.Data.Value, e.Data.Level + 1), ServerConfig.NewClient.MsgSubTypeClient.Skill);
                                    }
                                    else
                                    {
                                        // Without an experience table the remaining amount is
                                        // unknown, so only the gain is reported.
                                        this.gameInstance.MessageManager.AddClientMessage(string.Format("{0} skill increased by {1:N0} xp", text, e.Data.Value - e.Data.OldValue), ServerConfig.NewClient.MsgSubTypeClient.Skill);
                                    }
                                }
                                else if (this.gsSkillDisplay.DisplaySkillDecreases && e.Data.Value < e.Data.OldValue)
                                {
                                    this.gameInstance.MessageManager.AddClientMessage(string.Format("{0} skill decreased by {1:N0} xp ({2:N0} to {3:N0})", text, e.Data.OldValue - e.Data.Value, e.Data.OldValue, e.Data.Value), ServerConfig.NewClient.MsgSubTypeClient.Skill);
                                }
                            }
                            #endregion

                            // The sub-item order matches the designer columns: Skill, Level, XP,
                            // Next Lvl. The name is rewritten as well, so a skill first shown by
                            // its ID picks up its real name once the info manager knows it.
                            lviUpdate.SubItems[0].Text = text;
                            lviUpdate.SubItems[1].Text = e.Data.Level.ToString();
                            lviUpdate.SubItems[2].Text = string.Format("{0:n0}", e.Data.Value);
                            lviUpdate.SubItems[3].Text = string.Format("{0:n0}", next);

                            this.listViewHelper.SetItemGroup(lviUpdate);

                            this.lvSkill.Sort();
                            this.AdjustView();
                        }

                        break;

                    case DataModificationTypes.Remove:

                        // Removes the item whose Tag has the same SkillID, and a missing item is
                        // ignored.
                        ListViewItem lviDeleted = this.lvSkill.Items.OfType<ListViewItem>().FirstOrDefault(x => (x.Tag as Skill)?.SkillID == e.Data.SkillID);

                        if (lviDeleted != null)
                        {
                            this.lvSkill.Items.Remove(lviDeleted);
                            this.AdjustView();
                        }

                        break;

                    case DataModificationTypes.Clear:

                        // Unlike a server clear in ClearGamePanel, this keeps the image lists and
                        // face cache, so re-added skills reuse cached faces.
                        this.lvSkill.Items.Clear();

                        break;
                }
            });
        }

        #region View Changed
        /// <summary>
        /// Clicking the button part cycles to the next registered view and shows that view's icon.
        /// A null result leaves the icon unchanged.
        /// </summary>
        private void tssbView_ButtonClick(object sender, EventArgs e)
        {
            if (sender is not ToolStripSplitButton tssb)
            {
                return;
            }

            var tsmi = this.listViewHelper.CycleView();

            if (tsmi != null)
            {
                tssb.Image = tsmi.Image;
            }
        }

        /// <summary>
        /// Choosing a view from the drop-down copies the clicked item's icon onto the button.
        /// </summary>
        private void tssbView_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (sender is not ToolStripSplitButton tssb)
            {
                return;
            }

            tssb.Image = e.ClickedItem.Image;
        }

        /// <summary>
        /// Refits the list so that spacing and column widths match the new view.
        /// </summary>
        private void LvSkill_ViewChanged(object sender, ViewEventArgs e)
        {
            this.AdjustView();
        }

        /// <summary>
        /// Refits the list for the current view. Details stretches the last column, LargeIcon
        /// spaces icons from the large image size, and SmallIcon fixes the grouped column layout.
        /// Tile and List are left as they are.
        /// </summary>
        private void AdjustView()
        {
            if (this.lvSkill.View == View.Details)
            {
                this.lvSkill.AutoResizeLastColumn();
            }
            else if (this.lvSkill.View == View.LargeIcon)
            {
                if (this.lvSkill.LargeImageList != null)
                {
                    // Spacing is one and a half image widths across and the image height plus four
                    // text lines down. With 48x48 images and a Font.Height of 13, that is 72 by
                    // 100.
                    int targetWidth = this.lvSkill.LargeImageList.ImageSize.Width + (this.lvSkill.LargeImageList.ImageSize.Width / 2);
                    int targetHeight = this.lvSkill.LargeImageList.ImageSize.Height + (this.lvSkill.Font.Height * 4);
                    this.lvSkill.SetIconSpacing(targetWidth, targetHeight);
                }
                else
                {
                    // Before any face has loaded there is no image list to size from, so fixed
                    // spacing is used.
                    this.lvSkill.SetIconSpacing(100, 40);
                }                    
            }
            else if (this.lvSkill.View == View.SmallIcon)
            {
                this.lvSkill.FixGroupedSmallIconColumns();
            }
        }
        #endregion

        #region Panel Setup
        /// <summary>
        /// Registers the five views, with the flag set only for Details, which is also the
        /// designer's starting view. It then adds sorters and groupers for each column, followed by
        /// the menu separators and an Ungroup entry.
        /// </summary>
        private void SetupListViewHelper()
        {
            this.listViewHelper.AddListViewChangeView("Details", Properties.Resources.ColumnGroup_16x, View.Details, true);
            this.listViewHelper.AddListViewChangeView("Large Icon", Properties.Resources.IconViewLarge, View.LargeIcon, false);
            this.listViewHelper.AddListViewChangeView("Small Icon", Properties.Resources.IconView_16x, View.SmallIcon, false);
            this.listViewHelper.AddListViewChangeView("Tile", Properties.Resources.DetailDataView_16x, View.Tile, false);
            this.listViewHelper.AddListViewChangeView("List", Properties.Resources.ListView_16x, View.List, false);

            int column;

            // Runs over the designer columns and uses each header text as the menu label.
            for (column = 0; column < this.lvSkill.Columns.Count; column++)
            {
                string columnName = this.lvSkill.Columns[column].Text;

                // The skill name sorts and groups by text,
                // the level and experience columns sort numerically.

                if (column == 0 || column > 3)
                {
                    // The name column's ascending sorter is the only sorter registered with a true
                    // flag. The column gets a single character-column grouper instead of one per
                    // direction.
                    this.listViewHelper.AddListViewItemSorter(columnName + " (Asc)", Properties.Resources.SortAscending_16x, new ListViewItemColumnSorter(this.lvSkill, SortOrder.Ascending, column), column, true);
                    this.listViewHelper.AddListViewItemSorter(columnName + " (Desc)", Properties.Resources.SortDescending_16x, new ListViewItemColumnSorter(this.lvSkill, SortOrder.Descending, column), column, false);

                    this.listViewHelper.AddListViewItemGrouper(columnName, Properties.Resources.GroupSortAscending_16x, new ListViewItemCharacterColumnGrouper(this.lvSkill, SortOrder.Ascending, column), column, false);
                }
                else
                {
                    // Level, XP and Next Lvl each get sorters and groupers in both directions, all
                    // registered with a false flag.
                    this.listViewHelper.AddListViewItemSorter(columnName + " (Asc)", Properties.Resources.SortAscending_16x, new ListViewItemNumericColumnSorter(this.lvSkill, SortOrder.Ascending, column), column, false);
                    this.listViewHelper.AddListViewItemSorter(columnName + " (Desc)", Properties.Resources.SortDescending_16x, new ListViewItemNumericColumnSorter(this.lvSkill, SortOrder.Descending, column), column, false);

                    this.listViewHelper.AddListViewItemGrouper(columnName + " (Asc)", Properties.Resources.GroupSortAscending_16x, new ListViewItemColumnGrouper(this.lvSkill, SortOrder.Ascending, column), column, false);
                    this.listViewHelper.AddListViewItemGrouper(columnName + " (Desc)", Properties.Resources.GroupSortDescending_16x, new ListViewItemColumnGrouper(this.lvSkill, SortOrder.Descending, column), column, false);
                }
            }

            this.listViewHelper.AddListViewItemSeparators();

            // Adds a menu entry that removes the current grouping.
            this.listViewHelper.AddListViewItemClearGroups("Ungroup", Properties.Resources.GroupSortClear_16x);
        }

        /// <summary>
        /// Each action looks up the skill by ID in the info manager and does nothing if the ID is
        /// unknown; otherwise it sends a command built from the skill's name. Alt+Enter uses the
        /// skill, Ctrl+Alt+Enter readies it, and D shows its description.
        /// </summary>
        private void SetupActions()
        {
            this.listViewActions.AddAction<Skill>("Use Skill", null, (Skill skill) =>
            {
                if (this.gameInstance.InfoManager.Skills.TryGetValue(skill.SkillID, out SkillInfo skillInfo))
                {
                    this.gameInstance.UserCommandManager.SendUseSkill(skillInfo.Name);
                }
            }, ActionShortcuts.FlagAltKey | ActionShortcuts.Enter);

            this.listViewActions.AddAction<Skill>("Ready Skill", null, delegate (Skill skill)
            {
                if (this.gameInstance.InfoManager.Skills.TryGetValue(skill.SkillID, out SkillInfo skillInfo))
                {
                    this.gameInstance.UserCommandManager.SendReadySkill(skillInfo.Name);
                }
            }, ActionShortcuts.FlagControlKey | ActionShortcuts.FlagAltKey | ActionShortcuts.Enter);

            this.listViewActions.AddSeparator();

            this.listViewActions.AddAction<Skill>("Set as Unarmed Skill", null, delegate (Skill skill)
            {
                if (this.gameInstance.InfoManager.Skills.TryGetValue(skill.SkillID, out SkillInfo skillInfo))
                {
                    // The {0} placeholder is filled with the skill name before the command text is
                    // sent.
                    this.gameInstance.UserCommandManager.SendUserCommand("unarmed_skill {0}", skillInfo.Name);
                }
            });

            this.listViewActions.AddSeparator();

            this.listViewActions.AddAction<Skill>("Add Keybind: Use_Skill <Skill>", null, (Skill skill) =>
            {
                if (this.gameInstance.InfoManager.Skills.TryGetValue(skill.SkillID, out SkillInfo skillInfo))
                {
                    // Sends a bind command for use_skill with this skill's name, so the binding is
                    // handled by the server-side command.
                    this.gameInstance.UserCommandManager.SendUserCommand("bind use_skill {0}", skillInfo.Name);
                }
            });

            this.listViewActions.AddAction<Skill>("Add Keybind: Ready_Skill <Skill>", null, (Skill skill) =>
            {
                if (this.gameInstance.InfoManager.Skills.TryGetValue(skill.SkillID, out SkillInfo skillInfo))
                {
                    this.gameInstance.UserCommandManager.SendUserCommand("bind ready_skill {0}", skillInfo.Name);
                }
            });

            this.listViewActions.AddAction<Skill>("Add Keybind: Unarmed_Skill <Skill>", null, (Skill skill) =>
            {
                if (this.gameInstance.InfoManager.Skills.TryGetValue(skill.SkillID, out SkillInfo skillInfo))
                {
                    this.gameInstance.UserCommandManager.SendUserCommand("bind unarmed_skill {0}", skillInfo.Name);
                }
            });

            this.listViewActions.AddSeparator();

            this.listViewActions.AddAction<Skill>("Show Description", null, (Skill skill) =>
            {
                if (this.gameInstance.InfoManager.Skills.TryGetValue(skill.SkillID, out SkillInfo skillInfo))
                {
                    // Skills with an empty or blank description show no message box.
                    if (!string.IsNullOrWhiteSpace(skillInfo.Description))
                    {
                        FormFormattedMessageBox.Show(this, skillInfo.Description, skillInfo.Name);
                    }
                }
            }, ActionShortcuts.D);
        }
        #endregion

        #region Settings
        /// <summary>
        /// The page is requested under the key skilldisplay when a settings manager arrives and
        /// dropped when it leaves. The update handler reads it without a null check, so it must be
        /// present before skill updates arrive.
        /// </summary>
        private void GamePanel_SettingsManagerChanged(object sender, InstanceChangedEventArgs<SettingsManager> e)
        {
            switch (e.Type)
            {
                case ChangeTypes.Adding:
                    this.gsSkillDisplay = e.Instance.RequestSettingsPage<GameSettingsSkillDisplay>("skilldisplay");
                    break;
                case ChangeTypes.Removing:
                    this.gsSkillDisplay = null;
                    break;
            }
        }
        #endregion

        #region ISettingsThemeKeys
        /// <summary>
        /// The list view joins the base panel's controls for theme background, foreground and font.
        /// </summary>
        protected override IEnumerable<Control> ApplyThemeBackgroundColour => base.ApplyThemeBackgroundColour.Concat(this.lvSkill);

        protected override IEnumerable<Control> ApplyThemeForegroundColour => base.ApplyThemeForegroundColour.Concat(this.lvSkill);

        protected override IEnumerable<Control> ApplyThemeFont => base.ApplyThemeFont.Concat(this.lvSkill);

        /// <summary>
        /// Themes the toolbar and every menu the helpers created, including the per-column header
        /// menus and the action menu.
        /// </summary>
        protected override IEnumerable<ToolStrip> ApplyThemeToolStrip => base.ApplyThemeToolStrip.Concat(this.tsView)
                                                              .Concat(this.listViewHelper.ColumnContextMenus.Values)
                                                              .Concat(this.listViewHelper.ViewContextMenu)
                                                              .Concat(this.listViewHelper.SorterContextMenu)
                                                              .Concat(this.listViewHelper.GrouperContextMenu)
                                                              .Concat(this.listViewActions.ActionMenu);
        #endregion

        #region Panel Settings
        protected override void SaveCustomLayout(CustomLayoutData layoutData)
        {
            base.SaveCustomLayout(layoutData);

            // The list view helper's state is stored under the key lv, which LoadCustomLayout
            // reads back.
            layoutData.Save("lv", this.listViewHelper.SaveState());
        }

        protected override void LoadCustomLayout(CustomLayoutData layoutData)
        {
            base.LoadCustomLayout(layoutData);

            // A layout without the lv key leaves the helper's current state unchanged.
            if (layoutData.Load("lv", out string data_lv))
                listViewHelper.LoadState(data_lv);
        }

        protected override void ResetCustomLayout()
        {
            base.ResetCustomLayout();

            // Returns the view, sort and group choices to the defaults registered in
            // SetupListViewHelper.
            this.listViewHelper.ResetState();
        }

        public override void BeforeLoadLayout()
        {
            base.BeforeLoadLayout();

            // This BeginUpdate must be paired with the EndUpdate in AfterLoadLayout, so that
            // redraws stay suspended while a layout is applied.
            this.lvSkill.BeginUpdate();
        }

        public override void AfterLoadLayout()
        {
            base.AfterLoadLayout();

            this.lvSkill.EndUpdate();
            // The loaded layout may have switched the view, so the list is refitted for it.
            this.AdjustView();
        }
        #endregion

        private void lvSkill_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Item is ListViewItem lvi)
            {
                if (lvi.Tag is Skill sk)
                {
                    // Drags the Skill object itself with a Link effect, so a drop target receives
                    // the Skill rather than the list item.
                    this.lvSkill.DoDragDrop(sk, DragDropEffects.Link);
                }
            }
        }

        #region Designer
        /// <summary>
        /// Disposing the designer container also disposes both image lists, which were created with
        /// it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout: tsView sits above lvSkill inside gwContent, the columns are
        /// Skill, Level, XP and Next Lvl, and the view, drag and toolbar events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.lvSkill = new ListViewExHeaderClick();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.columnHeader4 = new ColumnHeader();
            this.ilLarge = new ImageList(this.components);
            this.ilSmall = new ImageList(this.components);
            this.tsView = new ExtendedToolStrip();
            this.tssbView = new ToolStripSplitButton();
            this.tsddbSort = new ToolStripDropDownButton();
            this.tsddbGroup = new ToolStripDropDownButton();
            this.gwContent.SuspendLayout();
            this.tsView.SuspendLayout();
            this.SuspendLayout();
            // 
            // gwContent
            // 
            this.gwContent.Controls.Add(this.lvSkill);
            this.gwContent.Controls.Add(this.tsView);
            this.gwContent.Size = new Size(434, 436);
            // 
            // lvSkill
            // 
            this.lvSkill.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.lvSkill.Dock = DockStyle.Fill;
            this.lvSkill.FullRowSelect = true;
            this.lvSkill.Location = new Point(0, 25);
            this.lvSkill.MultiSelect = false;
            this.lvSkill.Name = "lvSkill";
            this.lvSkill.ShowItemToolTips = true;
            this.lvSkill.Size = new Size(434, 411);
            this.lvSkill.TabIndex = 4;
            this.lvSkill.TileSize = new Size(120, 60);
            this.lvSkill.UseCompatibleStateImageBehavior = false;
            this.lvSkill.View = View.Details;
            this.lvSkill.ViewChanged += new EventHandler<ViewEventArgs>(this.LvSkill_ViewChanged);
            this.lvSkill.ItemDrag += new ItemDragEventHandler(this.lvSkill_ItemDrag);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Skill";
            this.columnHeader1.Width = 100;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Level";
            this.columnHeader2.Width = 50;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "XP";
            this.columnHeader3.Width = 90;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Next Lvl";
            this.columnHeader4.Width = 90;
            // 
            // ilLarge
            // 
            this.ilLarge.ColorDepth = ColorDepth.Depth8Bit;
            this.ilLarge.ImageSize = new Size(48, 48);
            this.ilLarge.TransparentColor = Color.Transparent;
            // 
            // ilSmall
            // 
            this.ilSmall.ColorDepth = ColorDepth.Depth8Bit;
            this.ilSmall.ImageSize = new Size(24, 24);
            this.ilSmall.TransparentColor = Color.Transparent;
            // 
            // tsView
            // 
            this.tsView.GripStyle = ToolStripGripStyle.Hidden;
            this.tsView.Items.AddRange(new ToolStripItem[] {
            this.tssbView,
            this.tsddbSort,
            this.tsddbGroup});
            this.tsView.Location = new Point(0, 0);
            this.tsView.Name = "tsView";
            this.tsView.Padding = new Padding(1);
            this.tsView.Size = new Size(434, 25);
            this.tsView.TabIndex = 7;
            this.tsView.Text = "tsView";
            // 
            // tssbView
            // 
            this.tssbView.Image = Properties.Resources.ColumnOption_16x;
            this.tssbView.ImageTransparentColor = Color.Magenta;
            this.tssbView.Name = "tssbView";
            this.tssbView.Size = new Size(64, 20);
            this.tssbView.Text = "View";
            this.tssbView.ButtonClick += new EventHandler(this.tssbView_ButtonClick);
            this.tssbView.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.tssbView_DropDownItemClicked);
            // 
            // tsddbSort
            // 
            this.tsddbSort.Image = Properties.Resources.Sort;
            this.tsddbSort.ImageTransparentColor = Color.Magenta;
            this.tsddbSort.Name = "tsddbSort";
            this.tsddbSort.Size = new Size(57, 20);
            this.tsddbSort.Text = "Sort";
            this.tsddbSort.ToolTipText = "Sort By";
            // 
            // tsddbGroup
            // 
            this.tsddbGroup.Image = Properties.Resources.Group;
            this.tsddbGroup.ImageTransparentColor = Color.Magenta;
            this.tsddbGroup.Name = "tsddbGroup";
            this.tsddbGroup.Size = new Size(69, 20);
            this.tsddbGroup.Text = "Group";
            this.tsddbGroup.ToolTipText = "Group By";
            // 
            // GamePanelSkills
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(434, 461);
            this.HideOnClose = true;
            this.InitialState = InitialStates.Hidden;
            this.Margin = new Padding(2);
            this.Name = "GamePanelSkills";
            this.ShowHint = DockState.Float;
            this.Text = "Skills";
            this.gwContent.ResumeLayout(false);
            this.gwContent.PerformLayout();
            this.tsView.ResumeLayout(false);
            this.tsView.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
