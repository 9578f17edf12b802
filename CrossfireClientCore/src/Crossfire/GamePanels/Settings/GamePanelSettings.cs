/*
 * Shows settings pages in a panel: a grouped list on the left and a property grid on the right.
 * When the panel is shown, it fills the list from SettingsDisplay, storing each page object in the
 * item's Tag. Selecting an item puts that page into the grid. The grid's context menu offers Reset
 * only when the selected property can be reset. Theme changes recolour the list and grid, and the
 * splitter position is saved with the layout.
 */
using Crossfire;
using Crossfire.GamePanels;
using Crossfire.GameSettings;
using CrossfireClientCore.GamePanels;
using CrossfireClientCore.Properties;
using Common.Settings;
using Common.WinForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using TheBlackRoom.System;
using TheBlackRoom.System.Extensions;

namespace Crossfire.GamePanels.Settings
{
    [Export(typeof(GamePanelBase))]
    public partial class GamePanelSettings : GamePanelBase
    {
        #region Private Members
        GameSettingsThemeListViewThemeHelper listViewThemeHelper;
        private int _defaultSplitterDistance;
        #endregion Private Members

        #region Initialisation

        public GamePanelSettings()
        {
            InitializeComponent();

            // Records the designer's splitter distance, 200, before any layout data is applied.
            _defaultSplitterDistance = splitContainer1.SplitterDistance;
            listViewThemeHelper = new GameSettingsThemeListViewThemeHelper(lvSettings);
        }

        #endregion Initialisation

        #region Properties - Public

        public override Image ToolMenuImage
        {
            get { return Resources.SettingsOutline_16x; }
        }

        public override ToolStripItemDisplayStyle ToolBarDisplayStyle => ToolStripItemDisplayStyle.None;

        public override GamePanelTypeFlags GamePanelType => GamePanelTypeFlags.Obsolete;

        /// <summary>
        /// Makes the property grid the control for default keyboard handling.
        /// </summary>
        public override IEnumerable<Control> DefaultKeyboardHandling
        {
            get { return new[] { pgSettings }; }
        }

        public IEnumerable<SettingsPageDisplay> SettingsDisplay { get; set; }

        public SettingsPageDisplay InitialSettingsDisplay { get; set; }

        #endregion Properties - Public

        #region Methods - Overrides

        /// <summary>
        /// Masking with KeyCode drops modifier flags, so Esc with Shift or Ctrl held also closes
        /// the panel when there is no game instance.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Close panel on Esc if no game connection
            if (((keyData & Keys.KeyCode) == Keys.Escape) && (gameInstance == null)) {
                Close();
                return true;
            }
            else {
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Add group nodes
            if (SettingsDisplay == null) {
                // An explicitly assigned SettingsDisplay is kept; otherwise the settings manager's
                // list is used, and the method stops if both are null.
                SettingsDisplay = settingsManager?.SettingsDisplay;
            }

            if (SettingsDisplay == null) {
                return;
            }

            // Each distinct group name becomes a ListViewGroup keyed by that name, so items can
            // then be attached by indexing the Groups collection with the same name.
            foreach (var group in SettingsDisplay.Select(x => x.SettingsGroupName).Distinct()) {
                lvSettings.Groups.Add(group, group);
            }

            foreach (var node in SettingsDisplay) {
                // Every "&" is doubled, e.g. "Sound & Music" becomes "Sound && Music".
                var item = lvSettings.Items.Add(node.SettingsDisplayName.Replace("&", "&&"));
                item.Tag = node.SettingsPage;
                item.Group = lvSettings.Groups[node.SettingsGroupName];

                // The initial page is matched with ==. If nothing matches, the first item is
                // selected below, and that selection fires lvSettings_SelectedIndexChanged to fill
                // the grid.
                if (node == InitialSettingsDisplay) {
                    item.Selected = true;
                }
            }

            if ((lvSettings.SelectedItems.Count == 0) && (lvSettings.Items.Count > 0)) {
                lvSettings.Items[0].Selected = true;
            }
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, height, specified);

            // Resize last column of lvSettings
            lvSettings.AutoResizeLastColumn();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Guards against being called before InitializeComponent has created the list.
            if (lvSettings is null) {
                return;
            }

            lvSettings.AutoResizeLastColumn();
        }

        #region Theme

        protected override IEnumerable<Control> ApplyThemeBackgroundColour
        {
            get { return base.ApplyThemeBackgroundColour.Concat(lvSettings); }
        }

        protected override IEnumerable<Control> ApplyThemeForegroundColour
        {
            get { return base.ApplyThemeForegroundColour.Concat(lvSettings); }
        }

        protected override IEnumerable<Control> ApplyThemeFont
        {
            get { return base.ApplyThemeFont.Concat(new Control[] { lvSettings, pgSettings }); }
        }

        protected override IEnumerable<ToolStrip> ApplyThemeToolStrip
        {
            get { return base.ApplyThemeToolStrip.Concat(cmsReset); }
        }

        /// <summary>
        /// The list helper always gets the new theme. The property grid colours only change when
        /// the changed setting is the background or foreground colour.
        /// </summary>
        protected override void ThemeChanged(GameSettingsThemeWindow theme, SettingChangedEventArgs e)
        {
            base.ThemeChanged(theme, e);

            listViewThemeHelper.Theme = theme;

            // Update theme objects
            switch (e.SettingName) {

                case nameof(GameSettingsThemeWindow.BackgroundColour):
                    {
                        // The grid lines are drawn 3% darker than the background so they stay
                        // visible against it.
                        pgSettings.LineColor = ControlPaint.Dark(theme.BackgroundColour, 0.03f);
                        pgSettings.HelpBackColor = theme.BackgroundColour;
                        pgSettings.ViewBackColor = theme.BackgroundColour;
                        break;
                    }

                case nameof(GameSettingsThemeWindow.ForegroundColour):
                    {
                        pgSettings.HelpForeColor = theme.ForegroundColour;
                        pgSettings.ViewForeColor = theme.ForegroundColour;
                        break;
                    }
            }
        }
        #endregion Theme

        #region Layout

        protected override void SaveCustomLayout(CustomLayoutData layoutData)
        {
            base.SaveCustomLayout(layoutData);

            // Stores the splitter distance as a string under the key "split".
            layoutData.Save("split", splitContainer1.SplitterDistance.ToString());
        }

        protected override void LoadCustomLayout(CustomLayoutData layoutData)
        {
            base.LoadCustomLayout(layoutData);
        }

        protected override void ResetCustomLayout()
        {
            base.ResetCustomLayout();
        }

        #endregion Layout

        #endregion Methods - Overrides

        #region Methods - Events

        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            lvSettings.AutoResizeLastColumn();
        }

        /// <summary>
        /// Deselection fires this event with no selected items; that case is ignored, so the grid
        /// keeps showing the last page.
        /// </summary>
        private void lvSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvSettings.SelectedItems.Count == 0) {
                return;
            }

            pgSettings.SelectedObject = lvSettings.SelectedItems[0].Tag;
        }

        /// <summary>
        /// Reset needs a selected property row rather than a category, an item that is an
        /// ITypeDescriptorContext so the owning instance is known, and a descriptor that reports it
        /// can reset that instance.
        /// </summary>
        private bool CanReset()
        {
            if (pgSettings.SelectedGridItem is null) {
                return false;
            }

            if (pgSettings.SelectedGridItem.GridItemType != GridItemType.Property) {
                return false;
            }

            if (!(pgSettings.SelectedGridItem is ITypeDescriptorContext context)) {
                return false;
            }

            return (pgSettings.SelectedGridItem.PropertyDescriptor.CanResetValue(context.Instance));
        }

        private void cmsReset_Opening(object sender, CancelEventArgs e)
        {
            if (!CanReset()) {
                // Cancelling Opening stops the context menu from appearing at all when there is
                // nothing to reset.
                e.Cancel = true;
            }
        }

        private void resetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The condition is checked again on click, because the selection may have changed
            // since the menu opened.
            if (CanReset()) {
                pgSettings.ResetSelectedProperty();
            }
        }

        private void pgSettings_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Refresh property grid - helps support ToolbarSettingsPage designerProperty
            pgSettings.Refresh();
        }

        #endregion Methods - Events
    }
}
