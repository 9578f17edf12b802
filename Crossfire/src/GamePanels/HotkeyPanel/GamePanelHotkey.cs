/*
 * A dockable panel, exported through MEF as a GamePanelBase, that shows a grid of quick key
 * buttons. Nothing is built until a SettingsManager is attached. On Adding, the panel requests the
 * "hotkeydisplay" page, creates HotkeyCount quick key buttons and lays them out as a table. On
 * Removing, it drops the page and clears the buttons. Later changes to ButtonsPerRow or ImageSize
 * on that page re-layout or rescale the strip. The context menu's Opening handler records which
 * button is selected, and the Edit and Clear handlers then use and reset that record.
 */
using Common.Settings;
using Common.WinForms;
using Crossfire.GameSettings;
using Crossfire.GamePanels.Settings;
using Crossfire.Properties;
using CrossfireClientCore;
using CrossfireClientCore.QuickKeys;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TheBlackRoom.System.Extensions;
using WeifenLuo.WinFormsUI.Docking;

namespace Crossfire.GamePanels.HotkeyPanel
{
    [Export(typeof(GamePanelBase))]
    public class GamePanelHotkey : GamePanel
    {
        public GamePanelHotkey()
        {
            InitializeComponent();

            // The buttons depend on the settings page, so they are created in this handler rather
            // than in the constructor.
            SettingsManagerChanged += new EventHandler<InstanceChangedEventArgs<SettingsManager>>(GamePanel_SettingsManagerChanged);
        }

        /// <summary>
        /// Assigned only while a SettingsManager is attached; it is set to null on Removing.
        /// </summary>
        private GameSettingsHotkeyDisplay gsHotkeyDisplay;

        public override Image ToolMenuImage { get { return Resources.Animation_16x; } }
        public override ToolStripItemDisplayStyle ToolBarDisplayStyle { get { return ToolStripItemDisplayStyle.None; } }

        protected override IEnumerable<SettingsPage> SettingsPages
        {
            // The sequence is lazy, so each enumeration looks up the quick key ID and settings
            // page of every button as it stands at that moment.
            get
            {
                //We need to return the hotkey panel options (gsHotkeyDisplay) and the quick key settings pages
                return new SettingsPage[]
                {
					//The hotkey panel options
					this.gsHotkeyDisplay
				}.Concat((from x in this._HotkeyButtons
                          select QuickKey.GetQuickKeyID(x)).Select(x => QuickKey.GetSettings(x)));
            }
        }

        protected override ToolbarSettingsPage CustomToolbarSettingsPage
        {
            get { return null; }
        }

        private void AddHotkeys(int hotkeyCount)
        {
            // In the designer no quick keys are created, so the strip stays empty.
            if (this.InDesignMode)
                return;

            for (int i = 0; i < hotkeyCount; i++)
            {
                // IDs and labels are 1-based: hotkeyCount 3 gives hk1, hk2 and hk3, labelled
                // "Hotkey 1" to "Hotkey 3" under the group "Hotkey Panel".
                var toolStripButton = QuickKey.CreateQuickKey(string.Format("hk{0}", i + 1), true, "Hotkey Panel", string.Format("Hotkey {0}", i + 1));

                // A null result is skipped, so _HotkeyButtons can hold fewer than hotkeyCount
                // buttons; layout and settings use the list's actual count.
                if (toolStripButton != null)
                {
                    toolStripButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    toolStripButton.Dock = DockStyle.Fill;
                    toolStripButton.Margin = new Padding(1);
                    toolStripButton.Checked = true;
                    this.tsHotkey.Items.Add(toolStripButton);
                    this._HotkeyButtons.Add(toolStripButton);
                }
            }
        }

        /// <summary>
        ///  This is where we layout the hotkeys within the table layout panel
        /// </summary>
        private void LayoutHotkeys()
        {
            // Besides skipping needless work, this return keeps buttonMax from being 0 below,
            // which would divide by zero.
            if (this._HotkeyButtons.Count == 0)
                return;

            // tsHotkey uses LayoutStyle Table (set in InitializeComponent), so its LayoutSettings
            // is a TableLayoutSettings.
            var tableLayout = this.tsHotkey.LayoutSettings as TableLayoutSettings;
            // Columns are clamped to at least 1 and at most the button count. With 7 buttons,
            // ButtonsPerRow 3 gives 3 columns and 7/3 = 2 rows, plus 1 for the remainder, so 3
            // rows. ButtonsPerRow 0 gives 1 column and 7 rows, and 10 gives 7 columns and 1 row.
            var buttonMax = Math.Min(Math.Max(1, this.gsHotkeyDisplay.ButtonsPerRow), this._HotkeyButtons.Count);
            var row = this._HotkeyButtons.Count / buttonMax;

            if (this._HotkeyButtons.Count % buttonMax > 0)
                row++;

            tableLayout.RowCount = row;
            // Styles are cleared first so repeated layouts do not pile up old rows; every row gets
            // an equal percentage share.
            tableLayout.RowStyles.Clear();
            for (int i = 0; i < row; i++)
            {
                tableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            }

            tableLayout.ColumnCount = buttonMax;
            tableLayout.ColumnStyles.Clear();
            for (int i = 0; i < buttonMax; i++)
            {
                tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            }

            for (int i = 0; i < this._HotkeyButtons.Count; i++)
            {
                // Cells are filled row by row: with 3 columns, button index 4 goes to column 1,
                // row 1.
                tableLayout.SetCellPosition(this._HotkeyButtons[i], new TableLayoutPanelCellPosition(i % buttonMax, i / buttonMax));
            }
        }

        private void GamePanel_SettingsManagerChanged(object sender, InstanceChangedEventArgs<SettingsManager> e)
        {
            switch (e.Type)
            {
                case ChangeTypes.Adding:
                    this.gsHotkeyDisplay = e.Instance.RequestSettingsPage<GameSettingsHotkeyDisplay>(SettingsID: "hotkeydisplay");
                    this.gsHotkeyDisplay.SettingChanged += new EventHandler<SettingChangedEventArgs>(this.Settings_SettingsChanged);

                    // The order matters: the page must exist before HotkeyCount is read, and the
                    // buttons must exist before layout. HotkeyCount is read only here, so a new
                    // count takes effect at the next Adding.
                    this.AddHotkeys(this.gsHotkeyDisplay.HotkeyCount);
                    this.LayoutHotkeys();
                    break;

                case ChangeTypes.Removing:
                    this.gsHotkeyDisplay = null;
                    // The strip and the list are cleared together so they stay in step.
                    this.tsHotkey.Items.Clear();
                    this._HotkeyButtons.Clear();
                    break;
            }
        }

        protected override IEnumerable<ToolStrip> ApplyThemeToolStrip
        {
            get
            {
                // The hotkey strip and its context menu are added to the themed strips inherited
                // from the base panel.
                return base.ApplyThemeToolStrip
                    .Concat(new ToolStrip[]
                        {
                            this.tsHotkey,
                            this.cmsHotKey,
                        });
            }
        }

        protected override void ThemeChanged(GameSettingsThemeWindow theme, SettingChangedEventArgs e)
        {
            base.ThemeChanged(theme, e);

            // Only a Font change is copied to the hotkey items; other theme settings are left to
            // the base class.
            if (e.SettingName == "Font")
            {
                foreach (var item in tsHotkey.Items.OfType<ToolStripItem>())
                {
                    item.Font = theme.Font;
                }
            }
        }
        #region Event Handlers

        /// <summary>
        /// This is where we handle the settings we have changed i.e. button size, buttons per row
        /// </summary>
        private void Settings_SettingsChanged(object sender, SettingChangedEventArgs e)
        {
            // Only changes from this panel's own display page are handled.
            if (sender == this.gsHotkeyDisplay)
            {
                switch (e.SettingName)
                {
                    case "ButtonsPerRow":
                        this.LayoutHotkeys();
                        break;

                    case "ImageSize":
                        // The enum's underlying value is used as both width and height of the
                        // image scaling size.
                        var newImageSize = (int)this.gsHotkeyDisplay.ImageSize;

                        this.tsHotkey.ImageScalingSize = new Size(newImageSize, newImageSize);
                        this.tsHotkey.PerformLayout();
                        foreach (var item in tsHotkey.Items.OfType<ToolStripItem>())
                        {
                            // Setting None and then SizeToFit makes each item take up the new
                            // ImageScalingSize; assigning SizeToFit alone would not change the
                            // property's value.
                            item.ImageScaling = ToolStripItemImageScaling.None;
                            item.ImageScaling = ToolStripItemImageScaling.SizeToFit;
                        }
                        break;
                }
            }
        }

        private void cmsHotKey_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Records the button selected in the strip when the menu opens; the Edit and Clear
            // handlers act on this button.
            this._HotKeySelectedButton = this._HotkeyButtons.FirstOrDefault(x => x.Selected);

            // The menu is cancelled when no button is selected or the button is disabled, so
            // neither handler runs without a target.
            if (this._HotKeySelectedButton == null || !this._HotKeySelectedButton.Enabled)
                e.Cancel = true;
        }

        private void tsmiEditQuickKey_Click(object sender, EventArgs e)
        {
            if (this._HotKeySelectedButton == null)
                return;

            var quickKeyID = QuickKey.GetQuickKeyID(this._HotKeySelectedButton);

            // A button with no quick key ID opens nothing, and the stored selection is dropped.
            if (quickKeyID == null)
            {
                this._HotKeySelectedButton = null;
                return;
            }

            // The selection is cleared before the dialog opens, so it cannot be reused by a later
            // click.
            this._HotKeySelectedButton = null;

            var quickKeySelector = from x in this._HotkeyButtons
                                   select QuickKey.GetQuickKeyID(x);
            var quickKeyPages = (from x in quickKeySelector
                                 select QuickKey.GetSettings(x));

            // The dialog lists the settings of every hotkey button and opens at the page of the
            // button that was clicked.
            var displays = this.playerSettingsManager.GetSettingsDisplay(quickKeyPages);
            var selectedDisplay = this.playerSettingsManager.GetSettingsDisplay(QuickKey.GetSettings(quickKeyID));

            var sForm = new GamePanelSettings { SettingsDisplay = displays, InitialSettingsDisplay = selectedDisplay, FormBorderStyle = FormBorderStyle.SizableToolWindow, Text = "Hot Key Settings" };
            sForm.ShowCenterToParent(this);
        }

        private void tsmiClearQuickKey_Click(object sender, EventArgs e)
        {
            if (this._HotKeySelectedButton == null)
                return;

            var quickKeyID = QuickKey.GetQuickKeyID(this._HotKeySelectedButton);

            // The selection is reset even when no ID is found.
            if (quickKeyID != null)
                QuickKey.ClearQuickKey(quickKeyID);

            this._HotKeySelectedButton = null;
        }

        #endregion Event Handlers

        /// <summary>
        /// Written by cmsHotKey_Opening and reset to null by the Edit and Clear handlers.
        /// </summary>
        private ToolStripButton _HotKeySelectedButton;
        /// <summary>
        /// Kept in creation order; a button's index decides its table cell and the order of its
        /// settings page.
        /// </summary>
        private List<ToolStripButton> _HotkeyButtons = new List<ToolStripButton>();

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private TheBlackRoom.WinForms.Controls.ExtendedToolStrip tsHotkey;
        private System.Windows.Forms.ContextMenuStrip cmsHotKey;
        private System.Windows.Forms.ToolStripMenuItem tsmiEditQuickKey;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem tsmiClearQuickKey;

        /// <summary>
        /// Builds the controls: tsHotkey fills gwContent with a table layout and carries the Edit
        /// and Clear context menu. The panel starts hidden, hides rather than closes, and suggests
        /// docking at the top.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tsHotkey = new TheBlackRoom.WinForms.Controls.ExtendedToolStrip();
            this.cmsHotKey = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiEditQuickKey = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiClearQuickKey = new System.Windows.Forms.ToolStripMenuItem();
            this.gwContent.SuspendLayout();
            this.cmsHotKey.SuspendLayout();
            this.SuspendLayout();
            // 
            // gwContent
            // 
            this.gwContent.Controls.Add(this.tsHotkey);
            this.gwContent.Size = new System.Drawing.Size(339, 373);
            // 
            // tsHotkey
            // 
            this.tsHotkey.AllowDrop = true;
            this.tsHotkey.ContextMenuStrip = this.cmsHotKey;
            this.tsHotkey.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tsHotkey.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsHotkey.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
            this.tsHotkey.Location = new System.Drawing.Point(0, 0);
            this.tsHotkey.Name = "tsHotkey";
            this.tsHotkey.Padding = new System.Windows.Forms.Padding(1);
            this.tsHotkey.Size = new System.Drawing.Size(339, 373);
            this.tsHotkey.TabIndex = 7;
            this.tsHotkey.Text = "Hotkey Toolbar";
            // 
            // cmsHotKey
            // 
            this.cmsHotKey.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiEditQuickKey,
            this.toolStripMenuItem3,
            this.tsmiClearQuickKey});
            this.cmsHotKey.Name = "cmsQuickBar";
            this.cmsHotKey.Size = new System.Drawing.Size(181, 76);
            this.cmsHotKey.Opening += new System.ComponentModel.CancelEventHandler(this.cmsHotKey_Opening);
            // 
            // tsmiEditQuickKey
            // 
            this.tsmiEditQuickKey.Image = global::Crossfire.Properties.Resources.Edit_16x;
            this.tsmiEditQuickKey.Name = "tsmiEditQuickKey";
            this.tsmiEditQuickKey.Size = new System.Drawing.Size(180, 22);
            this.tsmiEditQuickKey.Text = "&Edit Hotkey";
            this.tsmiEditQuickKey.Click += new System.EventHandler(this.tsmiEditQuickKey_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(177, 6);
            // 
            // tsmiClearQuickKey
            // 
            this.tsmiClearQuickKey.Image = global::Crossfire.Properties.Resources.Cancel_16x;
            this.tsmiClearQuickKey.Name = "tsmiClearQuickKey";
            this.tsmiClearQuickKey.Size = new System.Drawing.Size(180, 22);
            this.tsmiClearQuickKey.Text = "Clear Hotkey";
            this.tsmiClearQuickKey.Click += new System.EventHandler(this.tsmiClearQuickKey_Click);
            // 
            // GamePanelHotkey
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(339, 398);
            this.HideOnClose = true;
            this.InitialState = GamePanelBase.InitialStates.Hidden;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "GamePanelHotkey";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockTop;
            this.Text = "Hotkey Bar";
            this.Controls.SetChildIndex(this.gwContent, 0);
            this.gwContent.ResumeLayout(false);
            this.gwContent.PerformLayout();
            this.cmsHotKey.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
