/*
 * Shows the player's quests as an owner-drawn tree that is kept in step with the quest manager's
 * change events. A quest goes under its parent's node, or at the root while its parent has not
 * arrived yet, and it is moved under the parent once that parent is added. Each node is keyed by
 * its quest ID string and carries the Quest in Tag, which the sorter, the filters, the styling and
 * the draw code all read. Quest face images load through the face manager into a shared image
 * list, and a face-to-index map caches them. The toolbar filters and the settings page control
 * which quests appear and how tall each row is drawn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using TheBlackRoom.WinForms.Extensions;

using Common.WinForms;
using Common.Drawing;
using CrossfireCore.Managers.FaceManagement;
using CrossfireCore.Managers.QuestManagement;
using CrossfireCore.Managers;
using Common.Settings;
using Crossfire.Utility.Forms;
using Common.WinForms.ActionMenuHelper;
using Crossfire.GameSettings;

using TheBlackRoom.System.Extensions;

using static Crossfire.GameInstance;

namespace Crossfire.GamePanels.QuestPanel
{
    // quest display panel
    [Export(typeof(GamePanelBase))]
    public class GamePanelQuests : GamePanel
    {
        private TreeViewActionMenuHelper _treeViewActionHelper;
        private GameSettingsQuestDisplay gsQuestDisplay;
        private bool _AddingQuest;

        /// <summary>
        /// Orders sibling nodes by ascending QuestID. For example, quest 3 against quest 7 returns
        /// -1, so 3 sorts first. If either node has no Quest in Tag, the result is 0.
        /// </summary>
        public class QuestNodeSorter : IComparer
        {
            public int Compare(object x, object y)
            {
                TreeNode node1 = x as TreeNode;
                TreeNode node2 = y as TreeNode;

                Quest q1 = node1?.Tag as Quest;
                Quest q2 = node2?.Tag as Quest;
                if(q1 == null || q2 == null)
                    return 0;

                if (q1.QuestID >= q2.QuestID)
                    return 1;

                return -1;
            }
        }

        /// <summary>
        /// Maps a quest face number to its index in imageList, so each face number is looked up
        /// through the face manager only once.
        /// </summary>
        private Dictionary<int, int> _FaceLookup = new Dictionary<int, int>();
        /// <summary>
        /// Holds subquest nodes that were placed at the root because no node for their ParentID
        /// existed when they were added. AddQuest moves them under their parent when the parent
        /// arrives.
        /// </summary>
        private List<TreeNode> _UnassociatedNodes = new List<TreeNode>();

        public GamePanelQuests()
        {
            InitializeComponent();
            
            this.GameInstanceChanged += GamePanel_GameInstanceChanged;
            this.SettingsManagerChanged += GamePanel_SettingsManagerChanged;

            // The sorter is set before any node is added so that every later Sort call orders the
            // nodes by quest ID.
            tvQuests.TreeViewNodeSorter = new QuestNodeSorter();
            _treeViewActionHelper = new TreeViewActionMenuHelper(tvQuests);
            SetupActions();

            RegisterToolbar(tsQuests, true, "QuestToolbar");
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // The draw code sizes the text from the tree's current width, so a resize has to
            // repaint every row.
            tvQuests?.Invalidate();
        }

        private void GamePanel_GameInstanceChanged(object sender, InstanceChangedEventArgs<GameInstance> e)
        {
            switch (e.Type)
            {
                case ChangeTypes.Adding:
                    // The handler is attached and detached as game instances come and go, so only
                    // the current instance's quest changes reach the tree.
                    e.Instance.QuestManager.DataChanged += this.QuestManager_DataChanged;
                    break;

                case ChangeTypes.Removing:
                    e.Instance.QuestManager.DataChanged -= this.QuestManager_DataChanged;
                    break;
            }
        }

        public override Image ToolMenuImage => Properties.Resources.TaskList_16x;
        public override ToolStripItemDisplayStyle ToolBarDisplayStyle => ToolStripItemDisplayStyle.ImageAndText;
        protected override IEnumerable<SettingsPage> SettingsPages => new SettingsPage[] { gsQuestDisplay };
        protected override ToolbarSettingsPage CustomToolbarSettingsPage => new QuestToolbarSettingsPage();
        protected override void ClearGamePanel(ClearTypeFlags ClearTypes)
        {
            tvQuests.UIThread(delegate
            {
                tvQuests.Nodes.Clear();
                _UnassociatedNodes.Clear();

                // Only a Server clear drops the images and the face lookup. Other clear types keep
                // the cached faces for reuse.
                if (ClearTypes.HasFlag(ClearTypeFlags.Server))
                {
                    tvQuests.ImageList = null;
                    imageList.Images.Clear();
                    _FaceLookup.Clear();
                }
            });
        }
        /// <summary>
        /// Builds NodeFont from the tree's current font, so a theme font change must restyle every
        /// node, which ThemeChanged does. For example, End=1 and Replay=1 give a bold strikeout
        /// font.
        /// </summary>
        private void StyleNode(TreeNode node, Quest quest)
        {
            FontStyle fontStyle = FontStyle.Regular;
            if(quest.End > 0)
                fontStyle |= FontStyle.Strikeout;
            if (quest.Replay > 0)
                fontStyle |= FontStyle.Bold;
            node.NodeFont = new Font(tvQuests.Font, fontStyle);
        }
        /// <summary>
        /// Creates the node keyed by QuestID so that Nodes.Find can locate it later. sort is false
        /// when the caller already feeds quests in ID order.
        /// </summary>
        private void AddQuest(Quest quest, bool sort)
        {
            TreeNode node;
            if (quest.ParentID == 0)
            {
                node = tvQuests.Nodes.Add(quest.QuestID.ToString(), quest.Title);
            }
            else
            {
                // subquest.
                TreeNode[] parentNodes = tvQuests.Nodes.Find(quest.ParentID.ToString(), true);
                // More than one match for the parent key means the tree is inconsistent, so the
                // quest is logged and not added at all.
                if (parentNodes == null || parentNodes.Length > 1)
                {
                    Logger.Error("Error trying to add quest id {0}", quest.QuestID);
                    return;
                }
                else if(parentNodes.Length == 0)
                {
                    Logger.Info("Failed to find parent quest id {0}", quest.ParentID);
                    // The parent is not in the tree yet, so the subquest is parked at the root
                    // until a quest with that ID is added.
                    node = tvQuests.Nodes.Add(quest.QuestID.ToString(), quest.Title);
                    _UnassociatedNodes.Add(node);
                }
                else
                {
                    node = parentNodes[0].Nodes.Add(quest.QuestID.ToString(), quest.Title);
                }
            }
            node.Tag = quest;
            node.ToolTipText = quest.Step;

            // Is this a parent of any nodes we should tidy up?
            var childNodes = _UnassociatedNodes.Where(x => (x.Tag as Quest).ParentID == quest.QuestID);
            foreach(var child in childNodes)
            {
                Logger.Info("Found missing parent quest id {0}, quest was sent out of order", (child.Tag as Quest).ParentID);
                tvQuests.Nodes.Remove(child);
                node.Nodes.Add(child);
            }
            _UnassociatedNodes.RemoveAll(x => childNodes.Contains(x));

            if (quest.Face != 0)
            {
                int imageIndex;
                if (!_FaceLookup.TryGetValue(quest.Face, out imageIndex))
                {
                    // For an uncached face, SetFace calls back with the image, possibly later. The
                    // callback moves to the UI thread, attaches imageList on first use, stores the
                    // new index and sets it on this node. Until then the node draws without an
                    // image.
                    gameInstance.FaceManager.SetFace(quest.Face, delegate (Image face)
                    {
                        tvQuests.UIThread(delegate
                        {
                            if (tvQuests.ImageList == null)
                                tvQuests.ImageList = imageList;

                            imageIndex = imageList.AddScaledImage(face, ContentAlignment.MiddleCenter);
                            _FaceLookup[quest.Face] = imageIndex;

                            node.SelectedImageIndex = imageIndex;
                            node.ImageIndex = imageIndex;
                        });
                    });
                }
                else
                {
                    node.SelectedImageIndex = imageIndex;
                    node.ImageIndex = imageIndex;
                }
            }

            StyleNode(node, quest);
            // The flag lets the BeforeExpand and BeforeCollapse handlers allow this ExpandAll,
            // which they otherwise cancel, so the tree stays fully expanded.
            _AddingQuest = true;
            if(sort)
                tvQuests.Sort();
            tvQuests.ExpandAll();
            _AddingQuest = false;
        }
        /// <summary>
        /// Refreshes only the step tooltip and the font. The node's text and its place in the tree
        /// stay as they were when it was added.
        /// </summary>
        private void UpdateQuest(TreeNode node, Quest quest)
        {
            node.ToolTipText = quest.Step;
            StyleNode(node, quest);

            tvQuests.Invalidate();
        }
        /// <summary>
        /// Rebuilds the tree from scratch under the current filters. Quests are fed in ascending ID
        /// order, so no per-add sort is needed.
        /// </summary>
        private void RefilterQuests()
        {
            tvQuests.Nodes.Clear();
            _UnassociatedNodes.Clear();

            foreach (Quest q in gameInstance.QuestManager.OrderBy(x => x.QuestID))
            {
                if (ShowQuest(q))
                    AddQuest(q, false);
            }
        }
        /// <summary>
        /// Checks the replay filter first, then the radio filters. For example, a completed quest
        /// (End=5, Replay=0) with only Active checked returns false, and any quest with Replay set
        /// is hidden while Replayable is unchecked.
        /// </summary>
        private bool ShowQuest(Quest quest)
        {
            // Filter out the replay quests if they're not allowed
            if(quest.Replay != 0 && tsbReplay.Checked == false)
                return false;

            // Passthrough
            if (tsrbAll.Checked == true)
                return true;

            // End != 0 marks a completed quest and End == 0 an active one, so each quest is tested
            // against exactly one of the two radio buttons.
            if(quest.End != 0 && tsrbCompleted.Checked == false)
                return false;

            if (quest.End == 0 && tsrbActive.Checked == false)
                return false;

            return true;
        }

        /// <summary>
        /// Runs on the UI thread because quest events may be raised from another thread.
        /// </summary>
        private void QuestManager_DataChanged(object sender, DataUpdatedEventArgs<Quest> e)
        {
            tvQuests.UIThread(delegate
            {
                switch (e.Modification)
                {
                    case DataModificationTypes.Add:
                        if (ShowQuest(e.Data))
                            AddQuest(e.Data, true);
                        break;

                    case DataModificationTypes.Update:
                        {
                            // An update may arrive for a quest that has no node, for example one
                            // that was filtered out. The branches below add, refresh or remove the
                            // node so that it matches ShowQuest.
                            TreeNode[] nodes = tvQuests.Nodes.Find(e.Data.QuestID.ToString(), true);
                            if (nodes == null || nodes.Length > 1)
                            {
                                Logger.Error("Error trying to update quest id {0}", e.Data.QuestID);
                                return;
                            }

                            if (ShowQuest(e.Data))
                            {
                                if (nodes.Length == 0)
                                    AddQuest(e.Data, true);
                                else
                                    UpdateQuest(nodes[0], e.Data);
                            }
                            else
                            {
                                if (nodes.Length == 1)
                                    nodes[0].Remove();
                            }
                        }
                        break;

                    case DataModificationTypes.Remove:
                        {
                            // A quest that is not in the tree, because it was filtered out, yields
                            // no match and is silently ignored.
                            TreeNode[] nodes = tvQuests.Nodes.Find(e.Data.QuestID.ToString(), true);
                            if (nodes == null || nodes.Length > 1)
                            {
                                Logger.Error("Error trying to remove quest id {0}", e.Data.QuestID);
                                return;
                            }

                            if (nodes.Length == 1)
                                nodes[0].Remove();
                        }
                        break;

                    case DataModificationTypes.Clear:
                        tvQuests.Nodes.Clear();
                        break;

                    // BeginUpdate and EndUpdate bracket a batch so the tree repaints once. Each Add
                    // in between still arrives as its own event.
                    case DataModificationTypes.BeginUpdate:
                        tvQuests.BeginUpdate(); break;

                    case DataModificationTypes.EndUpdate:
                        tvQuests.EndUpdate(); break;
                }
            });
        }

        /// <summary>
        /// Draws the whole row, because the tree uses OwnerDrawAll: a themed background, then an
        /// optional face image slot, then one or two text lines.
        /// </summary>
        private void tvQuests_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            TreeView tv = sender as TreeView;
            Rectangle rect = e.Bounds;

            gsThemeWindow.DrawThemedBackground(tv, e);

            if (tv.DrawMode == TreeViewDrawMode.OwnerDrawAll)
            {
                // Shrink by indent
                rect.Shrink(e.Node.Level * tv.Indent);

                if (tv.ImageList != null)
                {
                    int border = 3;
                    Rectangle imageRect;
                    rect.Shrink(border);
                    // The image slot is a square ItemHeight wide, taken from the left after a 3 px
                    // border, and the text starts after another border.
                    imageRect = rect.SliceLeft(tv.ItemHeight, out rect);
                    rect.Shrink(border);

                    // ImageIndex stays at its default until a face has loaded, so the bounds check
                    // skips drawing until then.
                    if (e.Node.ImageIndex >= 0 && e.Node.ImageIndex < tv.ImageList.Images.Count)
                    {
                        Image img = tv.ImageList.Images[e.Node.ImageIndex];
                        Rectangle imageDest = new Rectangle(Point.Empty, img.Size);
                        // Scales the face to fit the slot while keeping its aspect ratio, then
                        // centres it vertically at the left.
                        imageDest = imageDest.ScaleAspect(imageRect);
                        imageDest = imageDest.AlignInside(imageRect, ContentAlignment.MiddleLeft);

                        e.Graphics.DrawImage(tv.ImageList.Images[e.Node.ImageIndex], imageDest);
                    }
                }
            }

            if(tv.ImageList != null)
                rect.Width = tv.Width - rect.X - 1 - SystemInformation.VerticalScrollBarWidth;

            rect.Shrink(0, 1);

            Rectangle textRect, textRect2;
            switch(gsQuestDisplay.DisplaySize)
            {
                // Short rows show only the title. Taller rows split into the title on top and the
                // quest step, taken from ToolTipText, below.
                case RowDisplayHeights._24:
                case RowDisplayHeights._32:
                    textRect = rect;
                    textRect2 = Rectangle.Empty;
                    break;

                case RowDisplayHeights._64:
                    // At 64 px the title gets the top quarter. Larger sizes fall to the default
                    // branch and give the title 40%.
                    textRect = rect.SliceTopPercent(0.25f, out textRect2);
                    break;

                default:
                    textRect = rect.SliceTopPercent(0.4f, out textRect2);
                    break;
            }

            Color foreground = gsThemeWindow.GetThemedForegroundColour(tv, e);
            // The format trims long text with an ellipsis and turns off hotkey prefixes, so an '&'
            // in a quest title is drawn literally.
            using (StringFormat stringFormat = new StringFormat()
            {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Center,
                FormatFlags = StringFormatFlags.NoClip,
                Trimming = StringTrimming.EllipsisCharacter,
                HotkeyPrefix = HotkeyPrefix.None
            })
            {
                e.DrawString(e.Node.Text, textRect, null, foreground, stringFormat);
                if (!textRect2.IsEmpty)
                {
                    e.DrawString(e.Node.ToolTipText, textRect2, gsThemeWindow.SecondaryFont, gsThemeWindow.SecondaryForegroundColour, stringFormat);
                }
            }
        }
        /// <summary>
        /// Cancels user expand and collapse, so that only AddQuest's ExpandAll, wrapped in
        /// _AddingQuest, can change the expansion state.
        /// </summary>
        private void tvQuests_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (!_AddingQuest)
                e.Cancel = true;
        }
        private void tvQuests_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            if (!_AddingQuest)
                e.Cancel = true;
        }
        /// <summary>
        /// Attached to Click on Active, Completed and Replayable, and to CheckedChanged on All
        /// Quests. Each of these rebuilds the whole tree.
        /// </summary>
        private void tsrbFilter_CheckedChanged(object sender, EventArgs e)
        {
            RefilterQuests();
        }

        private void SetupActions()
        {
            // Enter or a double click asks the server for details of the quest held in the node.
            _treeViewActionHelper.AddAction<Quest>("Quest Info", null, delegate (Quest quest)
            {
                gameInstance.UserCommandManager.SendUserCommand("quest info_c {0}", quest.QuestID);
            }, ActionShortcuts.Enter | ActionShortcuts.FlagMouseDoubleClick, "Tag");

            _treeViewActionHelper.AddAction("Show Description", null, delegate(TreeNode node)
            {
                // Reads the tree's selected node rather than the node the action passes in, and
                // shows the quest step as the message body with the title as the caption.
                FormFormattedMessageBox.Show(this, tvQuests.SelectedNode.ToolTipText, tvQuests.SelectedNode.Text);
            }, ActionShortcuts.D);
        }

        private void GamePanel_SettingsManagerChanged(object sender, InstanceChangedEventArgs<SettingsManager> e)
        {
            switch (e.Type)
            {
                case ChangeTypes.Adding:
                    // gsQuestDisplay is read by the draw code and the settings pages, so it has to
                    // be set before the panel paints. It is null again after Removing.
                    gsQuestDisplay = e.Instance.RequestSettingsPage<GameSettingsQuestDisplay>("questdisplay");
                    gsQuestDisplay.SettingChanged += Settings_SettingsChanged;
                    break;

                case ChangeTypes.Removing:
                    gsQuestDisplay.SettingChanged -= Settings_SettingsChanged;
                    gsQuestDisplay = null;
                    break;
            }
        }

        protected override IEnumerable<Control> ApplyThemeBackgroundColour => base.ApplyThemeBackgroundColour.Concat(tvQuests);
        protected override IEnumerable<Control> ApplyThemeForegroundColour => base.ApplyThemeForegroundColour.Concat(tvQuests);
        protected override IEnumerable<Control> ApplyThemeFont => base.ApplyThemeFont.Concat(tvQuests);
        protected override IEnumerable<ToolStrip> ApplyThemeToolStrip => base.ApplyThemeToolStrip.Concat(tsQuests).Concat(_treeViewActionHelper.ActionMenu);
        protected override void ThemeChanged(GameSettingsThemeWindow theme, SettingChangedEventArgs e)
        {
            base.ThemeChanged(theme, e);
            // NodeFont is derived from the tree font, so only a Font change requires every node to
            // be restyled.
            if (e.SettingName == "Font")
            {
                foreach (TreeNode node in tvQuests.Nodes)
                {
                    StyleNodeRecursive(node);
                }
            }
            tvQuests.Invalidate();
        }
        /// <summary>
        /// Visits the node and then its whole subtree. AddQuest sets a Quest in Tag on every node
        /// before styling it, which StyleNode relies on.
        /// </summary>
        private void StyleNodeRecursive(TreeNode node)
        {
            StyleNode(node, node.Tag as Quest);
            foreach (TreeNode child in node.Nodes)
            {
                StyleNodeRecursive(child);
            }
        }

        private void Settings_SettingsChanged(object sender, SettingChangedEventArgs e)
        {
            if (sender == gsQuestDisplay)
            {
                switch (e.SettingName)
                {
                    case nameof(gsQuestDisplay.DisplaySize):
                        // The enum's numeric value is used directly as the row height in pixels.
                        tvQuests.ItemHeight = (int)gsQuestDisplay.DisplaySize;
                        break;
                }
            }
        }

        public override void BeforeLoadLayout()
        {
            base.BeforeLoadLayout();
            // Paired with EndUpdate in AfterLoadLayout, so the tree does not repaint while a
            // layout is being loaded.
            tvQuests.BeginUpdate();
        }
        public override void AfterLoadLayout()
        {
            base.AfterLoadLayout();
            tvQuests.EndUpdate();
        }

        #region form stuff

        /// <summary>
        /// By default Active and Replayable are checked, so at first active quests are shown,
        /// including replayable ones. OwnerDrawAll with plus/minus and lines off leaves all drawing
        /// to tvQuests_DrawNode.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tvQuests = new TheBlackRoom.WinForms.Controls.ExtendedTreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.tsQuests = new TheBlackRoom.WinForms.Controls.ExtendedToolStrip();
            this.tsrbActive = new Common.WinForms.ToolStripRadioButton();
            this.tsrbCompleted = new Common.WinForms.ToolStripRadioButton();
            this.tsrbAll = new Common.WinForms.ToolStripRadioButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbReplay = new System.Windows.Forms.ToolStripButton();
            this.gwContent.SuspendLayout();
            this.tsQuests.SuspendLayout();
            this.SuspendLayout();
            // 
            // gwContent
            // 
            this.gwContent.Controls.Add(this.tvQuests);
            this.gwContent.Controls.Add(this.tsQuests);
            this.gwContent.Size = new System.Drawing.Size(484, 386);
            // 
            // tvQuests
            // 
            this.tvQuests.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvQuests.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvQuests.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.tvQuests.FullRowSelect = true;
            this.tvQuests.HideSelection = false;
            this.tvQuests.Location = new System.Drawing.Point(88, 0);
            this.tvQuests.Name = "tvQuests";
            this.tvQuests.ShowLines = false;
            this.tvQuests.ShowNodeToolTips = true;
            this.tvQuests.ShowPlusMinus = false;
            this.tvQuests.ShowRootLines = false;
            this.tvQuests.Size = new System.Drawing.Size(396, 386);
            this.tvQuests.TabIndex = 5;
            this.tvQuests.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvQuests_BeforeCollapse);
            this.tvQuests.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvQuests_BeforeExpand);
            this.tvQuests.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.tvQuests_DrawNode);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList.ImageSize = new System.Drawing.Size(32, 32);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // tsQuests
            // 
            this.tsQuests.Dock = System.Windows.Forms.DockStyle.Top;
            this.tsQuests.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsQuests.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                this.tsrbActive,
                                this.tsrbCompleted,
                                this.tsrbAll,
                                this.toolStripSeparator1,
                                this.tsbReplay});
            this.tsQuests.Location = new System.Drawing.Point(0, 0);
            this.tsQuests.Name = "tsQuests";
            this.tsQuests.Padding = new System.Windows.Forms.Padding(1);
            this.tsQuests.Size = new System.Drawing.Size(484, 25);
            this.tsQuests.TabIndex = 6;
            this.tsQuests.Text = "tsQuests";
            // 
            // tsrbActive
            // 
            this.tsrbActive.Checked = true;
            this.tsrbActive.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsrbActive.Image = global::Crossfire.Properties.Resources.CheckBoxUnchecked_16x;
            this.tsrbActive.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsrbActive.Name = "tsrbActive";
            this.tsrbActive.Size = new System.Drawing.Size(83, 20);
            this.tsrbActive.Text = "Active";
            this.tsrbActive.Click += new System.EventHandler(this.tsrbFilter_CheckedChanged);
            // 
            // tsrbCompleted
            // 
            this.tsrbCompleted.Image = global::Crossfire.Properties.Resources.CheckBoxChecked_16x;
            this.tsrbCompleted.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsrbCompleted.Name = "tsrbCompleted";
            this.tsrbCompleted.Size = new System.Drawing.Size(83, 20);
            this.tsrbCompleted.Text = "Completed";
            this.tsrbCompleted.Click += new System.EventHandler(this.tsrbFilter_CheckedChanged);
            // 
            // tsrbAll
            // 
            this.tsrbAll.Image = global::Crossfire.Properties.Resources.CheckBoxMixed_16x;
            this.tsrbAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsrbAll.Name = "tsrbAll";
            this.tsrbAll.Size = new System.Drawing.Size(83, 20);
            this.tsrbAll.Text = "All Quests";
            this.tsrbAll.CheckedChanged += new System.EventHandler(this.tsrbFilter_CheckedChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(83, 6);
            // 
            // tsbReplay
            // 
            this.tsbReplay.Checked = true;
            this.tsbReplay.CheckOnClick = true;
            this.tsbReplay.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbReplay.Image = global::Crossfire.Properties.Resources.Next_16x;
            this.tsbReplay.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbReplay.Name = "tsbReplay";
            this.tsbReplay.Size = new System.Drawing.Size(83, 20);
            this.tsbReplay.Text = "Replayable";
            this.tsbReplay.Click += new System.EventHandler(this.tsrbFilter_CheckedChanged);
            // 
            // GamePanelQuests
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 411);
            this.HideOnClose = true;
            this.InitialState = GamePanelBase.InitialStates.Hidden;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "GamePanelQuests";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Float;
            this.Text = "Quest List";
            this.gwContent.ResumeLayout(false);
            this.gwContent.PerformLayout();
            this.tsQuests.ResumeLayout(false);
            this.tsQuests.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        protected override void Dispose(bool disposing)
        {
            // components owns imageList, so disposing it also releases the face images.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        // Layout controls
        private TheBlackRoom.WinForms.Controls.ExtendedTreeView tvQuests;
        /// <summary>
        /// Holds the 32x32, 8-bit face images added in AddQuest. Their indices are recorded in
        /// _FaceLookup.
        /// </summary>
        private System.Windows.Forms.ImageList imageList;
        private TheBlackRoom.WinForms.Controls.ExtendedToolStrip tsQuests;
        private Common.WinForms.ToolStripRadioButton tsrbAll;
        private Common.WinForms.ToolStripRadioButton tsrbActive;
        private Common.WinForms.ToolStripRadioButton tsrbCompleted;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbReplay;
        #endregion
    }
}
