using Common.Settings;
using Crossfire.GameSettings;
using Crossfire.GamePanelDataBuilder;
using Crossfire.GamePanels.Settings;
using Crossfire.Utility;
using CrossfireClientCore.Properties;
using CrossfireData;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TheBlackRoom.System;
using TheBlackRoom.System.Extensions;
using TheBlackRoom.WinForms.Controls;
using WeifenLuo.WinFormsUI.Docking;

namespace Crossfire.GamePanels
{
    /// <summary>
    /// A companion form that can contain client-server game interactions.
    /// </summary>
    public class GamePanel : GamePanelBase
    {
        ContextMenuStrip _GamePanelActions;
        ToolbarSettingsPage _ToolbarSettingsPage;
        /// <summary>
        /// Toolbar settings to adjust the location and appearance (image only, text only, or both) of the toolbars.
        /// </summary>
        /// <value>
        /// If not null, the toolbar settings used by the <see cref="GamePanel"/>; otherwise, the toolbars are hidden.
        /// </value>
        [Category("GamePanel Setup")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual ToolbarSettingsPage CustomToolbarSettingsPage { get; } = new ToolbarSettingsPage();
        int customToolbarCount = 0;
        readonly Dictionary<string, string> _ToolbarPropertyNameToToolbarNameLookup = new Dictionary<string, string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="GamePanel"/> class.
        /// </summary>
        public GamePanel() : base()
        {
            this.InitializeComponent();
            if (this.CustomDataFile != null)
            {
                // Load the custom data before BuildToolbar so the toolbar data built from this
                // type's name can draw on the overriding values.
                GameDataLoader.LoadGameDataFile(this.CustomDataFile);
            }
            // BuildToolbar registers every toolbar named in the property lookup, so it has to run
            // in the constructor, before any layout is loaded, saved or reset.
            this.BuildToolbar();
        }

        /// <summary>
        /// Gets all toolstrips including the toolbar.
        /// </summary>
        /// <value>
        /// A collection of the toolstrips used by the visual component.
        /// </value>
        protected override IEnumerable<ToolStrip> ApplyThemeToolStrip => base.ApplyThemeToolStrip.Concat(this.cmsToolbar).Concat(this.flpToolBar.Controls.OfType<ToolStrip>());

        ///<inheritdoc/>
        protected override void ThemeChanged(GameSettingsThemeWindow theme, SettingChangedEventArgs e)
        {
            base.ThemeChanged(theme, e);
            switch (e.SettingName)
            {
                case "BackgroundColour":
                    // A background colour from the docking theme palette wins over the window
                    // setting; in that case fall through and apply the palette colour below.
                    if (this.DockPanel?.Theme?.ColorPalette?.MainWindowActive?.Background != null)
                        break;
                    this.flpToolBar.BackColor = theme.BackgroundColour;
                    return;
                case "Theme":
                    break;
                default:
                    return;
            }
            // Reached for "Theme" changes and for "BackgroundColour" when the docking theme
            // supplies a palette background.
            if (this.DockPanel?.Theme?.ColorPalette?.MainWindowActive?.Background != null)
                this.flpToolBar.BackColor = this.DockPanel.Theme.ColorPalette.MainWindowActive.Background;
        }

        /// <summary>
        /// Gets any additional settings pages which appear in the settings menu.
        /// </summary>
        /// <value>
        /// If not null, the additional settings pages; otherwise, null.
        /// </value>
        [Category("GamePanel Setup")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual IEnumerable<SettingsPage> SettingsPages { get; }

        /// <summary>
        /// Gets the theme pages which apear in the settings menu.
        /// </summary>
        /// <value>
        /// The theme pages which appear in the settings menu. If null, no theme menu is shown.
        /// </value>
        [Category("GamePanel Setup")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual IEnumerable<SettingsPage> ThemePages { get; }

        /// <summary>
        /// Specifies a file name pointing to a resource of the current assembly which is loaded as data for Crossfire that will overwrite any default values.
        /// </summary>
        /// <value>A string containing the resource file name that Crossfire loads.</value>
        [Category("GamePanel Setup")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual string CustomDataFile { get; }

        /// <summary>
        /// Gets or sets a menu inserted before the standard actions in the <see cref="WeifenLuo.WinFormsUI.Docking.DockContent.TabPageContextMenuStrip"/>.
        /// </summary>
        /// <value>
        /// If not null, a list of actions to insert into the <see cref="WeifenLuo.WinFormsUI.Docking.DockContent.TabPageContextMenuStrip"/>; otherwise, null.
        /// </value>
        [Category("GamePanel Setup")]
        public ContextMenuStrip GamePanelActionMenu
        {
            get => this._GamePanelActions;
            set
            {
                this._GamePanelActions = value;
                this.BuildTabPageMenu();
            }
        }

        ///<inheritdoc/>
        protected override ContextMenuStrip CreateTabPageMenu()
        {
            var menu = base.CreateTabPageMenu();

            // push the game panel actions to the main tab page menu
            if (this.GamePanelActionMenu != null)
            {
                var i = 0;
                // ToList takes a snapshot because inserting an item into another strip moves it
                // out of its owner, which would change the collection while it is being
                // enumerated.
                foreach (var item in this.GamePanelActionMenu.Items.OfType<ToolStripItem>().ToList())
                {
                    menu.Items.Insert(i++, item);
                }
                // The separator only goes in when at least one action was inserted, and it sits
                // straight after the last one.
                if (i > 0)
                    menu.Items.Insert(i, new ToolStripSeparator());
            }
            return menu;
        }

        ///<inheritdoc/>
        public override ContextMenuStrip CreateContextMenu()
        {
            var menu = new ContextMenuStrip();
            if (this.SettingsPages != null)
            {
                // settings menu
                if (menu.Items.Count > 0)
                    menu.Items.Add(new ToolStripSeparator());
                var menuItem = new ToolStripMenuItem { Text = "Settings", Image = Resources.SettingsOutline_16x };
                menuItem.Click += this.SettingsMenuItem_Click;
                menu.Items.Add(menuItem);
            }

            if (this.ThemePages != null)
            {
                // theme menu
                if (menu.Items.Count > 0)
                    menu.Items.Add(new ToolStripSeparator());
                var menuItem = new ToolStripMenuItem { Text = "Theme", Image = Resources.ColorPalette };
                menuItem.Click += this.ThemeMenuItem_Click;
                menu.Items.Add(menuItem);
            }

            if (this._ToolbarSettingsPage != null)
            {
                // toolbar menu
                if (menu.Items.Count > 0)
                    menu.Items.Add(new ToolStripSeparator());
                var tsb = new ToolStripMenuItem { Text = "Configure Toolbars", Image = Resources.ToolBar_16x };
                tsb.Click += this.tsmiConfigureToolbar_Click;
                menu.Items.Add(tsb);
            }

            // The base menu is merged in last, so its items follow the settings, theme and toolbar
            // entries.
            var baseMenu = base.CreateContextMenu();
            // merge in the base context menu
            if (baseMenu != null)
            {
                // A separator is added only when both menus have items, so the menu never starts
                // or ends with one.
                if (baseMenu.Items.Count > 0 && menu.Items.Count > 0)
                    menu.Items.Add(new ToolStripSeparator());

                // Merge copies the items of baseMenu into menu using the items' merge settings.
                ToolStripManager.Merge(baseMenu, menu);
            }
            return menu;
        }

        void SettingsMenuItem_Click(object sender, EventArgs e)
        {
            // If SettingsPages is null, no initial page is passed in.
            this.ShowSettings(this.settingsManager.GetSettingsDisplay(this.SettingsPages?.FirstOrDefault()));
        }
        void ThemeMenuItem_Click(object sender, EventArgs e)
        {
            this.ShowSettings(this.themeManager.GetSettingsDisplay(this.ThemePages?.FirstOrDefault()));
        }
        /// <summary>
        /// Shows the settings within a <see cref="GamePanelSettings"/> control.
        /// </summary>
        /// <param name="initialPage">The initial settings page which should be shown within the settings control.</param>
        protected void ShowSettings(SettingsPageDisplay initialPage)
        {
            // Settings and theme pages are pooled so that each manager can find its own pages in
            // the combined list.
            var settingsPages = (this.SettingsPages ?? Enumerable.Empty<SettingsPage>())
                .Concat(this.ThemePages ?? Enumerable.Empty<SettingsPage>());
            var availableSettings = this.settingsManager.GetSettingsDisplay(settingsPages
                ).Concat(this.themeManager.GetSettingsDisplay(settingsPages)
                ).Concat(this.playerSettingsManager?.GetSettingsDisplay(settingsPages) ?? Enumerable.Empty<SettingsPageDisplay>()).ToArray();
            var settings = new GamePanelSettings()
            {
                SettingsDisplay = availableSettings,
                InitialSettingsDisplay = initialPage,
                FormBorderStyle = FormBorderStyle.SizableToolWindow,
                Text = this.Text + " Settings",
            };
            settings.ShowCenterToParent(this);
        }

        private void SetToolbarLocation(TabAlignment toolbarAlignment)
        {
            // Top is the default; any value outside the four alignments also ends up here.
            var flowDir = FlowDirection.LeftToRight;
            var dockStyle = DockStyle.Top;
            switch (toolbarAlignment)
            {
                default:
                case TabAlignment.Top:
                    break;
                case TabAlignment.Right:
                    flowDir = FlowDirection.TopDown;
                    dockStyle = DockStyle.Right;
                    break;
                case TabAlignment.Bottom:
                    flowDir = FlowDirection.LeftToRight;
                    dockStyle = DockStyle.Bottom;
                    break;
                case TabAlignment.Left:
                    flowDir = FlowDirection.TopDown;
                    dockStyle = DockStyle.Left;
                    break;
            }
            // Each property is compared before it is set, so unchanged values cause no extra
            // layout pass.
            if (this.flpToolBar.FlowDirection != flowDir)
                this.flpToolBar.FlowDirection = flowDir;
            if (this.flpToolBar.Dock != dockStyle)
                this.flpToolBar.Dock = dockStyle;
            // Every hosted toolbar has to dock on the same side as the panel to keep its
            // orientation.
            foreach (var tsc in this.flpToolBar.Controls.OfType<ToolStrip>())
                if (tsc.Dock != dockStyle)
                    tsc.Dock = dockStyle;
        }

        private void BuildToolbar()
        {
            // add the toolbar settings for this specific class
            this._ToolbarSettingsPage = this.CustomToolbarSettingsPage;
            // A null settings page means the panel has no toolbars at all; RegisterToolbar then
            // always returns false.
            if (this._ToolbarSettingsPage == null)
            {
                this.flpToolBar.Visible = false;
                return;
            }
            this._ToolbarSettingsPage.SettingChanged += this._ToolbarSettingsPage_SettingChanged;
            // The panel's visibility follows the "ShowToolbars" setting, so the change handler has
            // nothing to do for it.
            this._ToolbarSettingsPage.BindSetting(this.flpToolBar, "Visible", "ShowToolbars", false);
            this.SetToolbarLocation(this._ToolbarSettingsPage.ToolbarLocation);

            // set the commands toolbar
            var thisType = this.GetType().Name;
            var builder = new GamePanelDataToolBarBuilder();
            builder.CommandClick += this.ExecuteGameCommand_Click;
            // Toolbar data is looked up by the runtime type name plus a suffix, so a subclass gets
            // its own toolbars (for example "MyPanel_Commands").
            var toolbar = builder.BuildData(thisType + "_Commands");
            if (toolbar != null)
            {
                this.RegisterToolbar(toolbar, false, "CommandsToolbar");
            }
            else
                // hide the setting
                this._ToolbarSettingsPage.PropertyGridShowCommandsToolbar = false;

            // set the help toolbar
            toolbar = builder.BuildData(thisType + "_Help");
            if (toolbar != null)
            {
                this.RegisterToolbar(toolbar, false, "HelpToolbar");
            }
            else
                // hide the setting
                this._ToolbarSettingsPage.PropertyGridShowHelpToolbar = false;

            // set the settings toolbar
            if (this.SettingsPages == null && this.ThemePages == null)
            {
                // With neither settings nor theme pages, the settings toolbar is hidden and never
                // registered, so it has no display-style setting.
                this._ToolbarSettingsPage.PropertyGridShowSettingsToolbar = false;
                this.tsSettings.Visible = false;
                return;
            }
            if (this.SettingsPages == null) this.tsbSettings.Visible = false; // hide the settings menu item from the toolbar
            if (this.ThemePages == null) this.tsbTheme.Visible = false; // hide the themes menu item from the toolbar
            // The settings toolbar is registered last because all of its buttons have to be known
            // by then.
            this.RegisterToolbar(this.tsSettings, false, "SettingsToolbar");
        }

        /// <summary>
        /// Registers a <see cref="ToolStrip"/> to display on this graphical interface.
        /// </summary>
        /// <param name="toolStrip">The <see cref="ToolStrip"/> to register.</param>
        /// <param name="prepend">Whether an already-registered <see cref="ToolStrip"/> should be placed after this one.</param>
        /// <param name="toolbarSettingsProperty">The toolbar setting property name.</param>
        /// <returns>If <see langword="true"/> if the adding was successful; otherwise, <see langword="false"/> and the <see cref="ToolStrip"/> is not registered.</returns>
        protected bool RegisterToolbar(ToolStrip toolStrip, bool prepend, string toolbarSettingsProperty = null)
        {
            if (this._ToolbarSettingsPage == null)
                return false; // no toolbar settings available, so cannot contain toolbars
            if (toolStrip == null)
                return false; // can't add a null toolstrip

            // set this settings changed
            if (this._ToolbarSettingsPage != null)
            {
                // Same mapping from alignment to dock side as SetToolbarLocation, so a newly added
                // toolbar matches the ones already placed.
                DockStyle dockStyle = DockStyle.Top;
                switch (this._ToolbarSettingsPage.ToolbarLocation)
                {
                    default:
                    case TabAlignment.Top:
                        break;
                    case TabAlignment.Bottom:
                        dockStyle = DockStyle.Bottom;
                        break;
                    case TabAlignment.Left:
                        dockStyle = DockStyle.Left;
                        break;
                    case TabAlignment.Right:
                        dockStyle = DockStyle.Right;
                        break;
                }
                if (toolStrip.Dock != dockStyle)
                    toolStrip.Dock = dockStyle;
                var gripStyle = this._ToolbarSettingsPage.ShowGrips ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden;
                if (toolStrip.GripStyle != gripStyle)
                    toolStrip.GripStyle = gripStyle;
            }

            // add the toolbar to the panel
            if (!this.flpToolBar.Controls.Contains(toolStrip))
                this.flpToolBar.Controls.Add(toolStrip);
            // Prepended toolbars go in at customToolbarCount and keep their order among
            // themselves. For example, the first one goes to index 0 and the second to index 1,
            // both ahead of the normally added ones.
            if (prepend && this.flpToolBar.Controls.Count > 0)
                this.flpToolBar.Controls.SetChildIndex(toolStrip, this.customToolbarCount++);

            // With no property name the toolbar is shown, but its style and visibility stay fixed.
            if (toolbarSettingsProperty == null)
                return true; // don't map the toolbar to any settings
            // inform the toolbar to listen to its settings changes
            if (String.IsNullOrWhiteSpace(toolStrip.Name) || String.IsNullOrWhiteSpace(toolbarSettingsProperty))
                return false; // need a toolStrip.Name to map this toolbar with its UI value
            // Each setting property can map to only one toolbar; a second registration under the
            // same property is refused here.
            if (this._ToolbarPropertyNameToToolbarNameLookup.ContainsKey(toolbarSettingsProperty))
                return false; // the toolbar has already been added

            // Only properties in this lookup are saved, loaded and reset with the layout, and
            // routed by the change handler.
            this._ToolbarPropertyNameToToolbarNameLookup[toolbarSettingsProperty] = toolStrip.Name;

            // apply the style of the toolbar
            if (this._ToolbarSettingsPage != null && this._ToolbarSettingsPage.GetSetting<ToolbarSettingsPage.ToolbarDisplayStyles>(toolbarSettingsProperty, out var currentStyle))
            {// register a change in style within the buttons
                // The cast relies on ToolbarDisplayStyles sharing its numeric values with
                // ToolStripItemDisplayStyle.
                foreach (var tsb in toolStrip.Items.OfType<ToolStripItem>())
                    if (tsb.DisplayStyle != (ToolStripItemDisplayStyle)currentStyle)
                        tsb.DisplayStyle = (ToolStripItemDisplayStyle)currentStyle;
                // Hide is the lowest style; any value above it shows the toolbar.
                var show = currentStyle > ToolbarSettingsPage.ToolbarDisplayStyles.Hidden;
                toolStrip.Visible = show;
            }
            return true;
        }

        /// <summary>
        /// Registers a <see cref="ToolStrip"/> as a View toolbar to display on this graphical interface.
        /// </summary>
        /// <param name="toolStrip">The <see cref="ToolStrip"/> to register.</param>
        /// <param name="prepend">Whether an already-registered <see cref="ToolStrip"/> should be placed after this one.</param>
        /// <returns>If <see langword="true"/> if the adding was successful; otherwise, <see langword="false"/> and the <see cref="ToolStrip"/> is not registered.</returns>
        protected bool RegisterViewToolbar(ToolStrip toolStrip, bool prepend)
        {
            // Every view toolbar shares the single "ViewToolbar" setting, so only the first one is
            // mapped; later calls return false.
            if (!this.RegisterToolbar(toolStrip, prepend, "ViewToolbar"))
                return false;
            if (this._ToolbarSettingsPage != null)
                this._ToolbarSettingsPage.PropertyGridShowViewToolbar = true;
            return true;
        }

        private void _ToolbarSettingsPage_SettingChanged(object sender, SettingChangedEventArgs e)
        {
            // Only events raised by a ToolbarSettingsPage are handled.
            if (!(sender is ToolbarSettingsPage s))
                return;
            switch (e.SettingName)
            {
                case "ToolbarLocation":
                    this.SetToolbarLocation(s.ToolbarLocation);
                    break;
                case "ShowGrips":
                    foreach (var tsc in this.flpToolBar.Controls.OfType<ToolStrip>())
                    {
                        // The grip style is applied to every hosted toolbar, including ones
                        // registered without a setting property.
                        var gripStyle = s.ShowGrips ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden;
                        if (tsc.GripStyle != gripStyle)
                            tsc.GripStyle = gripStyle;
                    }
                    break;
                case "ShowToolbars":
                    break;
                default:
                    // Any other setting name is treated as a per-toolbar display style; names that
                    // are not in the lookup are ignored.
                    if (this._ToolbarPropertyNameToToolbarNameLookup.TryGetValue(e.SettingName, out var toolbarName))
                    {
                        // The toolbar is found by the name recorded at registration; if it has
                        // been removed, nothing happens.
                        var toolbar = this.flpToolBar.Controls.OfType<ToolStrip>().FirstOrDefault(x => x.Name == toolbarName);
                        if (toolbar != null && this._ToolbarSettingsPage.GetSetting<ToolbarSettingsPage.ToolbarDisplayStyles>(e.SettingName, out var ds))
                        {// register a change in style within the buttons
                            foreach (var tsb in toolbar.Items.OfType<ToolStripItem>())
                                if (tsb.DisplayStyle != (ToolStripItemDisplayStyle)ds)
                                    tsb.DisplayStyle = (ToolStripItemDisplayStyle)ds;
                            var show = ds > ToolbarSettingsPage.ToolbarDisplayStyles.Hidden;
                            if (toolbar.Visible != show)
                                toolbar.Visible = show;
                        }
                    }
                    break;
            }
        }

        ///<inheritdoc/>
        protected override void SaveCustomLayout(CustomLayoutData layoutData)
        {
            base.SaveCustomLayout(layoutData);
            if (this._ToolbarSettingsPage != null)
            {
                // Only values that differ from the default are written, so a default layout stores
                // no toolbar keys.
                if (!this._ToolbarSettingsPage.CheckSettingIsDefault("ShowToolbars"))
                    layoutData.Save("tbshow", this._ToolbarSettingsPage.ShowToolbars.ToString());
                if (!this._ToolbarSettingsPage.CheckSettingIsDefault("ShowGrips"))
                    layoutData.Save("tbgrip", this._ToolbarSettingsPage.ShowGrips.ToString());
                if (!this._ToolbarSettingsPage.CheckSettingIsDefault("ToolbarLocation"))
                    layoutData.Save("tbloc", this._ToolbarSettingsPage.ToolbarLocation.ToString());
                // Per-toolbar styles are stored under their setting property name as the key.
                foreach (var toolbars in this._ToolbarPropertyNameToToolbarNameLookup)
                {
                    if (!this._ToolbarSettingsPage.CheckSettingIsDefault(toolbars.Key)
                        && this._ToolbarSettingsPage.GetSetting<ToolbarSettingsPage.ToolbarDisplayStyles>(toolbars.Key, out var ds1))
                    {
                        layoutData.Save(toolbars.Key, ds1.ToString());
                    }
                }
            }
        }
        ///<inheritdoc/>
        protected override void LoadCustomLayout(CustomLayoutData layoutData)
        {
            base.LoadCustomLayout(layoutData);
            if (this._ToolbarSettingsPage != null)
            {
                // A missing or unparsable value resets the setting to its default instead of
                // keeping the current one, so loading a layout that lacks these keys restores the
                // defaults.
                if (layoutData.Load("tbshow", out var tbshow) && bool.TryParse(tbshow, out bool show))
                    this._ToolbarSettingsPage.ShowToolbars = show;
                else
                    this._ToolbarSettingsPage.ResetSettingToDefault("ShowToolbars");
                if (layoutData.Load("tbgrip", out tbshow) && bool.TryParse(tbshow, out var showGrips))
                    this._ToolbarSettingsPage.ShowGrips = showGrips;
                else
                    this._ToolbarSettingsPage.ResetSettingToDefault("ShowGrips");
                if (layoutData.Load("tbloc", out tbshow) && Enum.TryParse<TabAlignment>(tbshow, out var location))
                    this._ToolbarSettingsPage.ToolbarLocation = location;
                else
                    this._ToolbarSettingsPage.ResetSettingToDefault("ToolbarLocation");
                // Only toolbars that were registered before loading are restored; keys for other
                // toolbars are ignored.
                foreach (var toolbars in this._ToolbarPropertyNameToToolbarNameLookup)
                {
                    if (layoutData.Load(toolbars.Key, out var displayStyle) && Enum.TryParse<ToolbarSettingsPage.ToolbarDisplayStyles>(displayStyle, out var ds1))
                        this._ToolbarSettingsPage.SetSetting(toolbars.Key, ds1);
                    else
                        this._ToolbarSettingsPage.ResetSettingToDefault(toolbars.Key);
                }
            }
        }

        ///<inheritdoc/>
        protected override void ResetCustomLayout()
        {
            base.ResetCustomLayout();
            if (this._ToolbarSettingsPage != null)
            {
                // Resets the same keys that SaveCustomLayout can write.
                this._ToolbarSettingsPage.ResetSettingToDefault("ShowToolbars");
                this._ToolbarSettingsPage.ResetSettingToDefault("ShowGrips");
                this._ToolbarSettingsPage.ResetSettingToDefault("ToolbarLocation");
                foreach (var toolbars in this._ToolbarPropertyNameToToolbarNameLookup)
                {
                    this._ToolbarSettingsPage.ResetSettingToDefault(toolbars.Key);
                }
            }
        }

        private void tsmiConfigureToolbar_Click(object sender, EventArgs e)
        {
            // With no toolbar settings page there is nothing to configure.
            if (this._ToolbarSettingsPage == null)
                return;
            var settings = new GamePanelSettings();
            // Only the toolbar settings page is shown. Its group name is prefixed with the panel
            // text so the dialog can be told apart from other panels.
            settings.SettingsDisplay = new SettingsPageDisplay[1] { new SettingsPageDisplay() { SettingsPage = this._ToolbarSettingsPage,
                SettingsDisplayName = this._ToolbarSettingsPage.SettingsDefaultDisplayName,
                SettingsGroupName = this.Text + " " + this._ToolbarSettingsPage.SettingsDefaultGroupName } };
            settings.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            settings.Text = "Configure Toolbars";
            settings.ShowCenterToParent(this);
        }

        #region Component

        private IContainer components;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">If <see langword="true" />, managed and unmanaged resources are disposed; otherwise, only unmanaged resources are disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the context menu made in InitializeComponent; toolbars added later
            // are children of flpToolBar and are disposed with it.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.flpToolBar = new System.Windows.Forms.FlowLayoutPanel();
            this.cmsToolbar = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiConfigureToolbar = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSettings = new TheBlackRoom.WinForms.Controls.ExtendedToolStrip();
            this.tsbSettings = new System.Windows.Forms.ToolStripButton();
            this.tsbTheme = new System.Windows.Forms.ToolStripButton();
            this.flpToolBar.SuspendLayout();
            this.cmsToolbar.SuspendLayout();
            this.tsSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // gwContent
            // 
            this.gwContent.Location = new System.Drawing.Point(0, 25);
            this.gwContent.Size = new System.Drawing.Size(284, 236);
            // 
            // flpToolBar
            // 
            this.flpToolBar.AutoSize = true;
            this.flpToolBar.ContextMenuStrip = this.cmsToolbar;
            this.flpToolBar.Controls.Add(this.tsSettings);
            this.flpToolBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.flpToolBar.Location = new System.Drawing.Point(0, 0);
            this.flpToolBar.Name = "flpToolBar";
            this.flpToolBar.Size = new System.Drawing.Size(284, 25);
            this.flpToolBar.TabIndex = 0;
            // 
            // cmsToolbar
            // 
            this.cmsToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiConfigureToolbar});
            this.cmsToolbar.Name = "cmsToolbar";
            this.cmsToolbar.Size = new System.Drawing.Size(175, 26);
            // 
            // tsmiConfigureToolbar
            // 
            this.tsmiConfigureToolbar.Image = CrossfireClientCore.Properties.Resources.ToolBar_16x;
            this.tsmiConfigureToolbar.Name = "tsmiConfigureToolbar";
            this.tsmiConfigureToolbar.Size = new System.Drawing.Size(174, 22);
            this.tsmiConfigureToolbar.Text = "Configure Toolbars";
            this.tsmiConfigureToolbar.Click += new System.EventHandler(this.tsmiConfigureToolbar_Click);
            // 
            // tsSettings
            // 
            this.tsSettings.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbSettings,
            this.tsbTheme});
            this.tsSettings.Location = new System.Drawing.Point(0, 0);
            this.tsSettings.Name = "tsSettings";
            this.tsSettings.Padding = new System.Windows.Forms.Padding(1);
            this.tsSettings.Size = new System.Drawing.Size(90, 25);
            this.tsSettings.TabIndex = 0;
            this.tsSettings.Text = "Settings";
            // 
            // tsbSettings
            // 
            this.tsbSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSettings.Image = CrossfireClientCore.Properties.Resources.SettingsOutline_16x;
            this.tsbSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSettings.Name = "tsbSettings";
            this.tsbSettings.Size = new System.Drawing.Size(23, 20);
            this.tsbSettings.Text = "Settings";
            this.tsbSettings.Click += new System.EventHandler(this.SettingsMenuItem_Click);
            // 
            // tsbTheme
            // 
            this.tsbTheme.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbTheme.Image = CrossfireClientCore.Properties.Resources.ColorPalette;
            this.tsbTheme.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbTheme.Name = "tsbTheme";
            this.tsbTheme.Size = new System.Drawing.Size(23, 20);
            this.tsbTheme.Text = "Theme";
            this.tsbTheme.Click += new System.EventHandler(this.ThemeMenuItem_Click);
            // 
            // GamePanel
            // 
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Controls.Add(this.flpToolBar);
            this.Name = "GamePanel";
            this.Controls.SetChildIndex(this.flpToolBar, 0);
            this.Controls.SetChildIndex(this.gwContent, 0);
            this.flpToolBar.ResumeLayout(false);
            this.flpToolBar.PerformLayout();
            this.cmsToolbar.ResumeLayout(false);
            this.tsSettings.ResumeLayout(false);
            this.tsSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Protected so that subclasses can reach the toolbar host directly, outside
        /// RegisterToolbar.
        /// </summary>
        protected FlowLayoutPanel flpToolBar;
        private ExtendedToolStrip tsSettings;
        private ToolStripButton tsbSettings;
        private ContextMenuStrip cmsToolbar;
        private ToolStripMenuItem tsmiConfigureToolbar;
        private ToolStripButton tsbTheme;
        #endregion
    }
}
