/*
 * Shows the player's knowledge entries from the game instance's knowledge manager in an
 * owner-drawn list, filtered by a strip of type radio buttons and a search box. When a game
 * instance is attached, the panel subscribes to its knowledge data changes and to "knowledge_info"
 * replies, and those replies rebuild the type strip. A change of filter or search text rebuilds
 * the whole list through UpdateKnowledge, while each data event adds, repaints or removes a single
 * entry using the same ShowKnowledge test. Display options come from a settings page obtained when
 * a settings manager is attached, and the search and mouse-wheel paths read that page. Context
 * actions send show or attempt commands for the selected entry.
 */
using Common.Settings;
using Common.Utility;
using Common.WinForms.ActionMenuHelper;
using Crossfire;
using Crossfire.GameSettings;
using CrossfireCore.Managers;
using CrossfireCore.Managers.FaceManagement;
using CrossfireCore.Managers.InfoManagement;
using CrossfireCore.Managers.KnowledgeManagement;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using TheBlackRoom.System.Extensions;
using TheBlackRoom.WinForms.Extensions;
using TheBlackRoom.WinForms.Controls;
using Common.WinForms;
using System.ComponentModel.Composition;
using Common.Drawing;
using TheBlackRoom.WinForms.Helpers.ListBoxHelpers;
using WeifenLuo.WinFormsUI.Docking;

namespace Crossfire.GamePanels.KnowledgePanel
{
    /// <summary>
    /// The MEF Export attribute makes the panel available to composition as a GamePanelBase.
    /// </summary>
    [Export(typeof(GamePanelBase))]
    public class GamePanelKnowledge : GamePanel
    {
        /// <summary>
        /// Builds the list box's action menu, and each action callback receives the selected
        /// Knowledge item.
        /// </summary>
        private ListBoxActionMenuHelper<Knowledge> _listBoxActionHelper;
        /// <summary>
        /// This field is set when a settings manager is added and set back to null when it is
        /// removed.
        /// </summary>
        private GameSettingsKnowledgeDisplay gsKnowledgeDisplay;

        private IContainer components;
        private ListBox lbItems;
        private ExtendedToolStrip tsFilter;
        private ExtendedToolStrip tsSearch;
        private ToolStripTextBox tstxtSearch;
        private ToolStripButton tsbClearSearch;

        public GamePanelKnowledge()
        {
            // This must run first, because the handlers, the action helper and the toolbar
            // registrations below all use controls that InitializeComponent creates.
            InitializeComponent();
            GameInstanceChanged += new EventHandler<InstanceChangedEventArgs<Crossfire.GameInstance>>(GamePanel_GameInstanceChanged);
            SettingsManagerChanged += GamePanel_SettingsManagerChanged;
            lbItems.MouseWheel += LbItems_MouseWheel;
            _listBoxActionHelper = new ListBoxActionMenuHelper<Knowledge>(this.lbItems);
            SetupActions();
            RegisterToolbar(tsFilter, true, "KnowledgeToolbar");
            RegisterToolbar(tsSearch, true, "SearchToolbar");
        }

        /// <summary>
        /// Subscribes on Adding and unsubscribes on Removing, so the panel only follows the events
        /// of the attached instance; other change types are ignored.
        /// </summary>
        private void GamePanel_GameInstanceChanged(object sender, InstanceChangedEventArgs<GameInstance> e)
        {
            switch (e.Type)
            {
                case ChangeTypes.Adding:
                    e.Instance.KnowledgeManager.DataChanged += KnowledgeManager_DataChanged;
                    e.Instance.InfoManager.InfoAvailable += InfoManager_InfoAvailable;
                    break;
                case ChangeTypes.Removing:
                    e.Instance.KnowledgeManager.DataChanged -= KnowledgeManager_DataChanged;
                    e.Instance.InfoManager.InfoAvailable -= InfoManager_InfoAvailable;
                    break;
            }
        }

        public override Image ToolMenuImage => Properties.Resources.Education_16x;

        public override ToolStripItemDisplayStyle ToolBarDisplayStyle => ToolStripItemDisplayStyle.ImageAndText;

        protected override IEnumerable<SettingsPage> SettingsPages
        {
            get
            {
                yield return gsKnowledgeDisplay;
            }
        }

        /// <summary>
        /// Its KnowledgeToolbar value sets the display style of each filter button when the strip
        /// is rebuilt.
        /// </summary>
        private KnowledgeToolbarSettingsPage tspKnowledge = new KnowledgeToolbarSettingsPage();

        protected override ToolbarSettingsPage CustomToolbarSettingsPage => tspKnowledge;

        public override IEnumerable<Control> DefaultKeyboardHandling
        {
            get
            {
                yield return tsSearch;
            }
        }

        /// <summary>
        /// The list and the search text are always cleared, and clearing the text raises
        /// TextChanged, which rebuilds the list. The filter buttons are only cleared on a server
        /// clear, because they come from the server's knowledge_info reply.
        /// </summary>
        protected override void ClearGamePanel(ClearTypeFlags ClearTypes)
        {
            lbItems.UIThread(new MethodInvoker(() =>
            {
                lbItems.Items.Clear();
            }));

            tsSearch.UIThread(new MethodInvoker(() =>
            {
                tstxtSearch.Text = String.Empty;
            }));

            if (ClearTypes.HasFlag(ClearTypeFlags.Server))
            {
                tsFilter.UIThread(new MethodInvoker(() =>
                {
                    tsFilter.Items.Clear();
                }));
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // This guards against resize calls that arrive before InitializeComponent has created
            // lbItems.
            if (lbItems == null) return;
            lbItems.Refresh();
        }

        /// <summary>
        /// Rebuilds the filter strip with one radio button per known KnowledgeInfo. The entry with
        /// a blank name becomes "All Types" and starts checked, so at first no type is excluded.
        /// </summary>
        private void InfoManager_InfoAvailable(object sender, InfoManager.InfoAvailableEventArgs e)
        {
            if (e.InfoType != "knowledge_info") return;
            tsFilter.UIThread(new MethodInvoker(() =>
            {
                tsFilter.Items.Clear();
                foreach (var ki in gameInstance.InfoManager.KnowledgeInfos)
                {
                    ToolStripRadioButton tsb = new ToolStripRadioButton()
                    {
                        Text = String.IsNullOrWhiteSpace(ki.Name) ? "All Types" : ki.Name.ToTitleCase(),
                        Checked = String.IsNullOrWhiteSpace(ki.Name),
                        DisplayStyle = (ToolStripItemDisplayStyle)tspKnowledge.KnowledgeToolbar,
                        Tag = ki
                    };

                    // The face callback can run later than this loop, so it assigns the image
                    // through UIThread.
                    gameInstance.FaceManager.SetFace(ki.Face, (face) =>
                    {
                        tsFilter.UIThread(new MethodInvoker(() =>
                        {
                            tsb.Image = face;
                        }));
                    });
                    tsb.CheckedChanged += TsbFilterKnowledge_CheckedChanged;
                    tsFilter.Items.Add(tsb);
                }
            }));
        }

        private void TsbFilterKnowledge_CheckedChanged(object sender, EventArgs e)
        {
            UpdateKnowledge();
        }

        private void tstxtSearch_TextChanged(object sender, EventArgs e)
        {
            UpdateKnowledge();
        }

        /// <summary>
        /// Rebuilds the list from every entry in the manager, with BeginUpdate and EndUpdate
        /// suppressing redraws while items are cleared and re-added.
        /// </summary>
        private void UpdateKnowledge()
        {
            lbItems.BeginUpdate();
            lbItems.Items.Clear();
            foreach (var k in gameInstance.KnowledgeManager)
            {
                if (ShowKnowledge(k))
                {
                    lbItems.Items.Add(k);
                }
            }

            lbItems.EndUpdate();
        }

        /// <summary>
        /// Checks are made in order: checked button, type, then search. With no checked button, or
        /// a tag that is not a KnowledgeInfo, the entry is shown without the search being tested.
        /// </summary>
        private bool ShowKnowledge(Knowledge knowledge)
        {
            ToolStripRadioButton checkedBtn = ToolStripRadioButton.GetCheckedItem(tsFilter.Items, ToolStripRadioButton.DefaultRadioGroup);
            if (checkedBtn == null) return true;

            InfoManager.KnowledgeInfo ki = checkedBtn.Tag as InfoManager.KnowledgeInfo;
            if (ki == null) return true;
            // A blank-named button means all types, so the type comparison is made only for a
            // named type.
            if (!String.IsNullOrWhiteSpace(ki.Name) &&
                knowledge.Type != ki.Type)
            {
                return false;
            }

            if (String.IsNullOrEmpty(tstxtSearch.Text)) return true;
            if (gsKnowledgeDisplay.RegexSearch)
            {
                try
                {
                    // The match is case-insensitive against the title. A pattern that does not
                    // parse throws ArgumentException and lets every entry through, so half-typed
                    // input such as "(" shows the full list.
                    var reg = new Regex(tstxtSearch.Text, RegexOptions.IgnoreCase);
                    return reg.IsMatch(knowledge.Title);
                }
                catch (ArgumentException)
                {
                    return true;
                }
            }
            else
            {
                // This is a plain case-insensitive substring test, so "pot" matches a title such
                // as "Potion of Healing".
                return knowledge.Title.ToLowerInvariant().Contains(tstxtSearch.Text.ToLowerInvariant());
            }
        }

        /// <summary>
        /// Applies one change to the existing list on the UI thread instead of rebuilding it.
        /// </summary>
        private void KnowledgeManager_DataChanged(object sender, DataUpdatedEventArgs<Knowledge> e)
        {
            lbItems.UIThread(new MethodInvoker(() =>
            {
                switch (e.Modification)
                {
                    case DataModificationTypes.Add:
                        if (ShowKnowledge(e.Data))
                        {
                            lbItems.Items.Add(e.Data);
                        }
                        break;
                    // An update can move an entry into or out of the current filter. An entry
                    // already shown is only repainted, because its title or face may have changed.
                    case DataModificationTypes.Update:
                        if (ShowKnowledge(e.Data))
                        {
                            if (!lbItems.Items.Contains(e.Data))
                            {
                                lbItems.Items.Add(e.Data);
                            }
                            else
                            {
                                lbItems.Invalidate();
                            }
                        }
                        else
                        {
                            if (lbItems.Items.Contains(e.Data))
                            {
                                lbItems.Items.Remove(e.Data);
                            }
                        }
                        break;
                    case DataModificationTypes.Remove:
                        // Removal ignores the filter, because the entry may or may not be listed.
                        if (lbItems.Items.Contains(e.Data))
                        {
                            lbItems.Items.Remove(e.Data);
                        }
                        break;
                    case DataModificationTypes.Clear:
                        lbItems.Items.Clear();
                        break;

                }
            }));
        }

        private void lbItems_DrawItem(object sender, DrawItemEventArgs e)
        {
            // An index of -1 is raised when there is no item to draw.
            if (e.Index == -1)
            {
                return;
            }

            ListBox lb = sender as ListBox;
            Knowledge k = lb.Items[e.Index] as Knowledge;

            // The image area is twice the row height wide. With the default height of 48, the face
            // gets a 96x48 box and the text starts 96 pixels in, using the remaining width.
            int imgW = e.Bounds.Height * 2;
            Rectangle rctImage = new Rectangle(e.Bounds.X, e.Bounds.Y, imgW, e.Bounds.Height);
            Rectangle rctText = new Rectangle(e.Bounds.X + rctImage.Width, e.Bounds.Y, e.Bounds.Width - rctImage.Width, e.Bounds.Height);

            //Draw the background
            GameSettingsThemeWindowHelper.DrawThemedBackground(gsThemeWindow, lb, e);

            // The face can be null before it has loaded, and then only the text is drawn.
            var face = gameInstance.FaceManager.GetFace(k.Face, null, true);
            if (face != null)
            {
                // The face is scaled to fit the image box while keeping its aspect ratio, then
                // placed middle-left.
                Rectangle rctFace = new Rectangle(Point.Empty, face.Size).ScaleAspect(rctImage);
                rctFace = rctFace.AlignInside(rctImage, ContentAlignment.MiddleLeft);
                e.Graphics.DrawImage(face, rctFace);
            }

            using (StringFormat sf = new StringFormat()
            {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Center,
                Trimming = StringTrimming.EllipsisCharacter

            })
            {
                // The label uses the matching KnowledgeInfo name and falls back to the raw type
                // code, giving for example "Title (alchemy)".
                var type = gameInstance.InfoManager.KnowledgeInfos.FirstOrDefault(x => x.Type == k.Type)?.Name ?? k.Type;
                string str = $"{k.Title} ({type})";

                Color colFore = GameSettingsThemeWindowHelper.GetThemedForegroundColour(gsThemeWindow, lb, e);
                e.DrawString(str, rctText, foreColour: colFore, format: sf);
            }
        }

        /// <summary>
        /// Enter or F1 shows the entry, and Delete attempts it.
        /// </summary>
        private void SetupActions()
        {
            _listBoxActionHelper.AddAction("Show Knowledge", null, knowledge =>
            {
                gameInstance.UserCommandManager.SendKnowledgeShow(knowledge.KnowledgeID);
            }, ActionShortcuts.Enter | ActionShortcuts.F1);

            _listBoxActionHelper.AddAction("Attempt Knowledge (Alchemy)", null, knowledge =>
            {
                var ki = gameInstance.InfoManager.KnowledgeInfos?.FirstOrDefault(x => x.Type == knowledge.Type);
                // The attempt is skipped only when the matching info reports CanAttempt 0. If no
                // info matches, ki is null, the comparison is false, and the command is still
                // sent.
                if (ki?.CanAttempt == 0) return;

                gameInstance.UserCommandManager.SendKnowledgeAttempt(knowledge.KnowledgeID);
            }, ActionShortcuts.Delete);
        }

        /// <summary>
        /// Fetches the "knowledgedisplay" page and listens for its changes while the settings
        /// manager is attached.
        /// </summary>
        private void GamePanel_SettingsManagerChanged(object sender, InstanceChangedEventArgs<SettingsManager> e)
        {
            switch (e.Type)
            {
                case ChangeTypes.Adding:
                    gsKnowledgeDisplay = e.Instance.RequestSettingsPage<GameSettingsKnowledgeDisplay>("knowledgedisplay");
                    gsKnowledgeDisplay.SettingChanged += Settings_SettingsChanged;
                    break;
                case ChangeTypes.Removing:
                    gsKnowledgeDisplay.SettingChanged -= Settings_SettingsChanged;
                    gsKnowledgeDisplay = null;
                    break;
            }
        }

        /// <summary>
        /// These lists extend the base theming so that colours and fonts also reach the list box,
        /// both strips and the action menu.
        /// </summary>
        protected override IEnumerable<Control> ApplyThemeBackgroundColour => base.ApplyThemeBackgroundColour.Concat(lbItems);
        protected override IEnumerable<Control> ApplyThemeForegroundColour => base.ApplyThemeForegroundColour.Concat(lbItems);
        protected override IEnumerable<Control> ApplyThemeFont => base.ApplyThemeFont.Concat(lbItems);
        protected override IEnumerable<ToolStrip> ApplyThemeToolStrip => base.ApplyThemeToolStrip.Concat(tsFilter).Concat(tsSearch).Concat(_listBoxActionHelper.ActionMenu);

        /// <summary>
        /// The search text box is a tool strip item, so its colours and font are copied one by one.
        /// The list is invalidated after any theme setting so that the owner-draw code repaints
        /// with the new values.
        /// </summary>
        protected override void ThemeChanged(GameSettingsThemeWindow theme, SettingChangedEventArgs e)
        {
            base.ThemeChanged(theme, e);
            switch(e.SettingName)
            {
                case nameof(GameSettingsThemeWindow.BackgroundColour):
                    tstxtSearch.BackColor = theme.BackgroundColour;
                    break;
                case nameof(GameSettingsThemeWindow.ForegroundColour):
                    tstxtSearch.ForeColor = theme.ForegroundColour;
                    break;
                case nameof(GameSettingsThemeWindow.Font):
                    tstxtSearch.Font = theme.Font;
                    break;
            }

            lbItems.Invalidate();
        }
        
        private void Settings_SettingsChanged(object sender, SettingChangedEventArgs e)
        {
            // Changes from any other settings page are ignored.
            if (sender != gsKnowledgeDisplay) return;
            switch (e.SettingName)
            {
                case nameof(gsKnowledgeDisplay.DisplaySize):
                    // The DisplaySize value is cast to an int and used directly as the row height
                    // in pixels.
                    lbItems.ItemHeight = (int)gsKnowledgeDisplay.DisplaySize;
                    break;
                case nameof(gsKnowledgeDisplay.SortKnowledge):
                    // Sorted is set before the rebuild, so entries are re-added in the new order.
                    lbItems.Sorted = gsKnowledgeDisplay.SortKnowledge;
                    UpdateKnowledge();
                    break;
                case nameof(gsKnowledgeDisplay.RegexSearch):
                    // Regex and substring searches can accept different titles, so the list is
                    // filtered again.
                    UpdateKnowledge();
                    break;
            }
        }

        /// <summary>
        /// This is also wired to double-clicking the text box. Emptying the text raises
        /// TextChanged, which rebuilds the list.
        /// </summary>
        private void tsbClearSearch_Click(object sender, EventArgs e)
        {
            tstxtSearch.Text = String.Empty;
        }

        private void LbItems_MouseWheel(object sender, MouseEventArgs e)
        {
            // The scroll distance for each wheel notch comes from the display settings page.
            ListBoxMouseWheelScrollHelper.ListBoxMouseWheelScroller(sender, e, gsKnowledgeDisplay.MouseWheelScrollAmount);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// gwContent comes from the base panel. Controls added later are docked first, so the
        /// filter strip sits at the top, the search strip sits below it, and the owner-drawn list
        /// fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbItems = new ListBox();
            this.tsFilter = new ExtendedToolStrip();
            this.tsSearch = new ExtendedToolStrip();
            this.tstxtSearch = new ToolStripTextBox();
            this.tsbClearSearch = new ToolStripButton();
            this.gwContent.SuspendLayout();
            this.tsSearch.SuspendLayout();
            this.SuspendLayout();
            // 
            // gwContent
            // 
            this.gwContent.Controls.Add(this.lbItems);
            this.gwContent.Controls.Add(this.tsSearch);
            this.gwContent.Controls.Add(this.tsFilter);
            this.gwContent.Size = new Size(384, 386);
            // 
            // lbItems
            // 
            this.lbItems.BorderStyle = BorderStyle.None;
            this.lbItems.Dock = DockStyle.Fill;
            this.lbItems.DrawMode = DrawMode.OwnerDrawFixed;
            this.lbItems.FormattingEnabled = true;
            this.lbItems.ItemHeight = 48;
            this.lbItems.Location = new Point(0, 50);
            this.lbItems.Name = "lbItems";
            this.lbItems.Size = new Size(384, 336);
            this.lbItems.TabIndex = 21;
            this.lbItems.DrawItem += new DrawItemEventHandler(this.lbItems_DrawItem);
            // 
            // tsFilter
            // 
            this.tsFilter.GripStyle = ToolStripGripStyle.Hidden;
            this.tsFilter.Location = new Point(0, 0);
            this.tsFilter.Name = "tsFilter";
            this.tsFilter.Size = new Size(384, 25);
            this.tsFilter.TabIndex = 22;
            this.tsFilter.Text = "toolStrip1";
            // 
            // tsSearch
            // 
            this.tsSearch.GripStyle = ToolStripGripStyle.Hidden;
            this.tsSearch.Items.AddRange(new ToolStripItem[] {
            this.tstxtSearch,
            this.tsbClearSearch});
            this.tsSearch.Location = new Point(0, 25);
            this.tsSearch.Name = "tsSearch";
            this.tsSearch.Size = new Size(384, 25);
            this.tsSearch.TabIndex = 23;
            this.tsSearch.Text = "toolStrip1";
            // 
            // tstxtSearch
            // 
            this.tstxtSearch.Name = "tstxtSearch";
            this.tstxtSearch.Size = new Size(100, 25);
            this.tstxtSearch.ToolTipText = "Search Filter";
            this.tstxtSearch.DoubleClick += new EventHandler(this.tsbClearSearch_Click);
            this.tstxtSearch.TextChanged += new EventHandler(this.tstxtSearch_TextChanged);
            // 
            // tsbClearSearch
            // 
            this.tsbClearSearch.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbClearSearch.Image = Properties.Resources.Cancel_16x;
            this.tsbClearSearch.ImageTransparentColor = Color.Magenta;
            this.tsbClearSearch.Name = "tsbClearSearch";
            this.tsbClearSearch.Size = new Size(23, 22);
            this.tsbClearSearch.Text = "Clear Search";
            this.tsbClearSearch.Click += new EventHandler(this.tsbClearSearch_Click);
            // 
            // GamePanelKnowledge
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(384, 411);
            this.HideOnClose = true;
            this.InitialState = GamePanelBase.InitialStates.Hidden;
            this.Margin = new Padding(2);
            this.Name = "GamePanelKnowledge";
            this.ShowHint = DockState.Float;
            this.Text = "Knowledge";
            this.gwContent.ResumeLayout(false);
            this.gwContent.PerformLayout();
            this.tsSearch.ResumeLayout(false);
            this.tsSearch.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
