/*
 * Base dockable window that every game panel derives from, connecting it to a running game, its
 * settings and the docking host. The host assigns gameInstance, settingsManager, themeManager and
 * playerSettingsManager. Each setter unhooks the old object, raises a protected Removing event,
 * then hooks the new one and raises Adding, so subclasses attach their own handlers from those
 * events. Disconnects and player resets reach subclasses through ClearGamePanel, and theme changes
 * reach them through ThemeChanged and the ApplyTheme* lists. Keystrokes are routed to the game
 * unless a control listed in DefaultKeyboardHandling has focus. Layout persistence, scale tracking
 * and bound menu items are left to overridable hooks and helper lists.
 */
using Common.Settings;
using CrossfireCore.ServerConfig.NewClient;
using CrossfireCore.ServerInterface;
using static CrossfireCore.ServerInterface.MessageHandler;
using CrossfireData;
using Crossfire;
using Crossfire.GamePanelDataBuilder;
using TheBlackRoom.WinForms.Extensions;
using Crossfire.GameSettings;
using CrossfireClientCore.GamePanels;
using Crossfire.Managers;
using Crossfire.Utility;
using Common.Docking;
using CrossfireClientCore.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Crossfire.GamePanels
{
    public class GamePanelBase : DockContent
    {
        public GamePanelBase()
        {
            // KeyPreview lets the form see key events before its child controls, so OnKeyDown and
            // OnKeyUp can intercept modifier keys.
            this.InitializeComponent();
            this.KeyPreview = true;
        }
        /// <summary>
        /// Called by the host after construction. Subclasses that override it should still reach
        /// BuildTabPageMenu, otherwise the tab page gets no context menu.
        /// </summary>
        public virtual void SetupGamePanel()
        {
            this.BuildTabPageMenu();
        }


        [Category("GamePanel Setup")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual ToolStripItemDisplayStyle ToolBarDisplayStyle { get; } = ToolStripItemDisplayStyle.Image;
        [Category("GamePanel Setup")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string MenuGroup { get; } = "";
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Size SavedSize { get; set; } = Size.Empty;
        /// <summary>
        /// Starts at 1×1 and is multiplied by each factor passed to GetScaledBounds, so it holds
        /// the total scaling applied so far.
        /// </summary>
        protected SizeF FormScaleFactor { get; private set; } = new SizeF(1.0f, 1.0f);


        #region gameInstance
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public GameInstance gameInstance
        {
            get { return _gameInstance; }
            // The reference check keeps a reassignment of the same instance from unsubscribing and
            // resubscribing, and from raising Removing/Adding pairs for nothing.
            set
            {
                if (!object.ReferenceEquals(_gameInstance, value))
                {
                    // The old instance is fully detached, and Removing is raised with the old
                    // instance, before the field changes. Subclass handlers can therefore still
                    // unhook from it.
                    if (!(_gameInstance is null))
                    {
                        _gameInstance.Connection.OnStatusChanged -= this.Connection_OnStatusChanged;
                        _gameInstance.ServerToClient.Player -= this.ServerToClient_Player;
                        _gameInstance.UserCommandManager.UnregisterLocalCommand(LocalCommand_ShowPanel);
                        _gameInstance.UserCommandManager.UnregisterLocalCommand(LocalCommand_ClosePanel);
                        _gameInstance.UserCommandManager.UnregisterLocalCommand(LocalCommand_TogglePanel);
                        _gameInstance.UserCommandManager.UnregisterLocalCommand(LocalCommand_SetAutoHide);
                        _gameInstance.UserCommandManager.UnregisterLocalCommand(LocalCommand_ClearAutoHide);
                        _gameInstance.UserCommandManager.UnregisterLocalCommand(LocalCommand_ToggleAutoHide);
                        _gameInstance.UserCommandManager.UnregisterLocalCommand(LocalCommand_PeekPanel);
                        this.GameInstanceChanged?.Invoke(this, new InstanceChangedEventArgs<GameInstance>(_gameInstance, ChangeTypes.Removing));
                    }
                    // The field is set before the Adding handlers run, so those handlers already
                    // see the new instance through the gameInstance getter.
                    _gameInstance = value;
                    if (!(_gameInstance is null))
                    {
                        _gameInstance.Connection.OnStatusChanged += this.Connection_OnStatusChanged;
                        _gameInstance.ServerToClient.Player += this.ServerToClient_Player;
                        // All seven commands share one handler, which works out which panel and
                        // action is meant from the command name and its parameter.
                        _gameInstance.UserCommandManager.RegisterLocalCommand(LocalCommand_ShowPanel, this.LocalCommandHandler, "Shows a given GamePanel");
                        _gameInstance.UserCommandManager.RegisterLocalCommand(LocalCommand_ClosePanel, this.LocalCommandHandler, "Closes a given GamePanel");
                        _gameInstance.UserCommandManager.RegisterLocalCommand(LocalCommand_TogglePanel, this.LocalCommandHandler, "Toggles between show and close for a given GamePanel");
                        _gameInstance.UserCommandManager.RegisterLocalCommand(LocalCommand_SetAutoHide, this.LocalCommandHandler, "Enable autohide for a given GamePanel");
                        _gameInstance.UserCommandManager.RegisterLocalCommand(LocalCommand_ClearAutoHide, this.LocalCommandHandler, "Disable autohide for a given GamePanel");
                        _gameInstance.UserCommandManager.RegisterLocalCommand(LocalCommand_ToggleAutoHide, this.LocalCommandHandler, "Toggles autohide for a given GamePanel");
                        _gameInstance.UserCommandManager.RegisterLocalCommand(LocalCommand_PeekPanel, this.LocalCommandHandler, "Peeks at a given autohidden GamePanel");
                        this.GameInstanceChanged?.Invoke(this, new InstanceChangedEventArgs<GameInstance>(_gameInstance, ChangeTypes.Adding));
                    }
                }
            }
        }
        /// <summary>
        /// These strings are the command words a user types. The handler's switch matches against
        /// the same constants, so renaming one here changes the typed command.
        /// </summary>
        private const string LocalCommand_ShowPanel = "showpanel";
        private const string LocalCommand_ClosePanel = "closepanel";
        private const string LocalCommand_TogglePanel = "togglepanel";
        private const string LocalCommand_SetAutoHide = "enableutohidepanel";
        private const string LocalCommand_ClearAutoHide = "disableautohidepanel";
        private const string LocalCommand_ToggleAutoHide = "toggleautohidepanel";
        private const string LocalCommand_PeekPanel = "peekpanel";
        /// <summary>
        /// Backing fields for the manager properties below. Each is null until the host assigns it.
        /// </summary>
        private Common.Settings.SettingsManager _settingsManager;
        private Common.Settings.SettingsManager _themeManager;
        private Common.Settings.SettingsManager _playerSettingsManager;
        private GameInstance _gameInstance;

        /// <summary>
        /// Works in two passes. The first switch filters: a blank parameter prints a usage line and
        /// stops, a parameter other than this panel's Name stops silently, and a panel docked as a
        /// Document stops. The second switch then performs the action. For example, "togglepanel
        /// Map" on a panel whose Name is "Map" and which is hidden calls Show(). The same command
        /// on a panel named "Chat" returns at the Name check.
        /// </summary>
        private void LocalCommandHandler(string Command, string CommandParameters)
        {
            switch (Command)
            {
                case LocalCommand_ShowPanel:
                case LocalCommand_PeekPanel:
                case LocalCommand_ClosePanel:
                case LocalCommand_TogglePanel:
                case LocalCommand_SetAutoHide:
                case LocalCommand_ClearAutoHide:
                case LocalCommand_ToggleAutoHide:
                    if (string.IsNullOrWhiteSpace(CommandParameters))
                    {
                        // Uses the command word actually typed, so the usage line reads for
                        // example "Usage: peekpanel <PanelName>".
                        this.gameInstance.MessageManager.AddClientMessage("Usage: " + Command + " <PanelName>",
                            MsgSubTypeClient.Notice);
                        return;
                    }
                    else if (Name != CommandParameters)
                    {
                        return;
                    }
                    else if (DockState == DockState.Document)
                    {
                        return;
                    }

                    break;
            }

            switch (Command)
            {
                case LocalCommand_ShowPanel:
                    Show();
                    break;

                case LocalCommand_ClosePanel:
                    Hide();
                    break;

                // Unknown and Hidden count as not visible, so toggling shows those panels and
                // hides panels in any other state.
                case LocalCommand_TogglePanel:
                    if (!DockStateVisible)
                    {
                        Show();
                    }
                    else
                    {
                        Hide();
                    }

                    break;

                case LocalCommand_SetAutoHide:
                    // DockHelper converts between a docked state and its autohide counterpart. The
                    // result is written back through the DockState setter, so the docking library
                    // moves the panel.
                    this.DockState = DockHelper.SetAutoHideState(base.DockState);
                    break;

                case LocalCommand_ClearAutoHide:
                    this.DockState = DockHelper.ClearAutoHideState(base.DockState);
                    break;

                case LocalCommand_ToggleAutoHide:
                    this.DockState = DockHelper.ToggleAutoHideState(base.DockState);
                    break;

                case LocalCommand_PeekPanel:
                    // Peeking only works for a panel that is currently autohidden. In any other
                    // state the command does nothing.
                    if (DockHelper.IsDockStateAutoHide(this.DockState))
                    {
                        // Making the panel the active autohide content slides it out from its edge
                        // without changing its dock state.
                        this.DockPanel.ActiveAutoHideContent = this;
                    }
                    break;
            }
        }
        #endregion

        #region settingsManager
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SettingsManager settingsManager
        {
            get { return _settingsManager; }
            // Same pattern as the gameInstance setter: Removing is raised with the old manager and
            // Adding with the new one. Nothing else is hooked here, so subclasses act only through
            // SettingsManagerChanged.
            set
            {
                if (!object.ReferenceEquals(_settingsManager, value))
                {
                    if (!(_settingsManager is null))
                    {
                        this.SettingsManagerChanged?.Invoke(this, new InstanceChangedEventArgs<Common.Settings.SettingsManager>(_settingsManager, ChangeTypes.Removing));
                    }
                    _settingsManager = value;
                    if (!(_settingsManager is null))
                    {
                        this.SettingsManagerChanged?.Invoke(this, new InstanceChangedEventArgs<Common.Settings.SettingsManager>(_settingsManager, ChangeTypes.Adding));
                    }
                }
            }
        }
        /// <summary>
        /// Protected so only subclasses can subscribe. They are raised only from the manager
        /// setters above.
        /// </summary>
        protected event EventHandler<InstanceChangedEventArgs<GameInstance>> GameInstanceChanged;
        protected event EventHandler<InstanceChangedEventArgs<Common.Settings.SettingsManager>> SettingsManagerChanged;
        #endregion

        #region themeManager
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SettingsManager themeManager
        {
            get { return _themeManager; }
            // Besides raising ThemeManagerChanged, this setter owns the subscription to the
            // "themewindow" settings page. gsThemeWindow is cleared when the manager is removed.
            set
            {
                if (!object.ReferenceEquals(_themeManager, value))
                {
                    if (!(_themeManager is null))
                    {
                        // Unsubscribes before dropping the reference, so the old page no longer
                        // calls back into this panel.
                        this.gsThemeWindow.SettingChanged -= this.gameSettingsThemeWindow_SettingChanged;
                        this.gsThemeWindow = null;
                        this.ThemeManagerChanged?.Invoke(this, new InstanceChangedEventArgs<Common.Settings.SettingsManager>(_themeManager, ChangeTypes.Removing));
                    }
                    _themeManager = value;
                    if (!(_themeManager is null))
                    {
                        this.gsThemeWindow = _themeManager.RequestSettingsPage<GameSettingsThemeWindow>("themewindow");
                        this.gsThemeWindow.SettingChanged += this.gameSettingsThemeWindow_SettingChanged;
                        this.ThemeManagerChanged?.Invoke(this, new InstanceChangedEventArgs<Common.Settings.SettingsManager>(_themeManager, ChangeTypes.Adding));
                        // Runs after Adding has been raised, so subclasses that hooked
                        // ThemeManagerChanged are ready before any setting notification this
                        // produces.
                        this.gsThemeWindow.ManuallyTriggerSettingChanged(false);
                    }
                }
            }
        }
        protected event EventHandler<InstanceChangedEventArgs<Common.Settings.SettingsManager>> ThemeManagerChanged;
        /// <summary>
        /// Null whenever no theme manager is assigned.
        /// </summary>
        protected GameSettingsThemeWindow gsThemeWindow { get; private set; }
        /// <summary>
        /// Only forwards notifications whose sender is a GameSettingsThemeWindow. Any other sender
        /// is ignored.
        /// </summary>
        private void gameSettingsThemeWindow_SettingChanged(object sender, SettingChangedEventArgs e)
        {
            GameSettingsThemeWindow theme = sender as GameSettingsThemeWindow;
            if (theme != null)
            {
                this.ThemeChanged(theme, e);
            }
        }
        #endregion

        #region PlayerSettingsManager
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SettingsManager playerSettingsManager
        {
            get { return _playerSettingsManager; }
            // Same pattern as settingsManager, reported through PlayerSettingsManagerChanged.
            set
            {
                if (!object.ReferenceEquals(_playerSettingsManager, value))
                {
                    if (!(_playerSettingsManager is null))
                    {
                        this.PlayerSettingsManagerChanged?.Invoke(this, new InstanceChangedEventArgs<Common.Settings.SettingsManager>(_playerSettingsManager, ChangeTypes.Removing));
                    }
                    _playerSettingsManager = value;
                    if (!(_playerSettingsManager is null))
                    {
                        this.PlayerSettingsManagerChanged?.Invoke(this, new InstanceChangedEventArgs<Common.Settings.SettingsManager>(_playerSettingsManager, ChangeTypes.Adding));
                    }
                }
            }
        }
        protected event EventHandler<InstanceChangedEventArgs<Common.Settings.SettingsManager>> PlayerSettingsManagerChanged;
        #endregion

        #region ProcessCmdKey
        // This is used to circumvent bugs in windows forms, where there are case where cmds are not sent as key events, but instead as ProcessCmdMsg events
        // It is possible in the ProcessCmdKey to simply handle for all possible cases the system might send, it but it is complicated and the chance to miss something
        // is too high.
        // So instead the common processor is handling all possible cases to be used for both ProcessCmdKey and OnKeyDown
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Checks run in this order: keypad remap, Escape on a floating panel, focused controls
            // that keep normal handling, modifier-only keys, then the game. A key that reaches the
            // end goes to the game instance and is marked handled.
            int keyState = 0;
            // Bit 24 of a key message's lParam is the Win32 extended-key flag. The dedicated
            // navigation keys set it; the numeric keypad keys with NumLock off do not.
            bool isExtended = ((msg.LParam.ToInt32() >> 24) & 1) != 0;
            if ((keyData & Keys.Modifiers) == Keys.None && !isExtended)
            {
                // keyState is not changed in this method, so ModifierKey evaluates to Alt here.
                Keys ModifierKey = (keyState != 0) ? Keys.None : Keys.Alt;
                // Turns an unmodified, non-extended navigation key into a keypad digit with Alt.
                // For example, keypad 8 pressed with NumLock off arrives as Up with bit 24 clear
                // and becomes NumPad8 | Alt. The arrow-cluster Up has bit 24 set and passes
                // through unchanged.
                switch (keyData)
                {
                    case Keys.Insert: keyData = Keys.NumPad0 | ModifierKey; break;
                    case Keys.End: keyData = Keys.NumPad1 | ModifierKey; break;
                    case Keys.Down: keyData = Keys.NumPad2 | ModifierKey; break;
                    case Keys.PageDown: keyData = Keys.NumPad3 | ModifierKey; break;
                    case Keys.Left: keyData = Keys.NumPad4 | ModifierKey; break;
                    case Keys.Clear: keyData = Keys.NumPad5 | ModifierKey; break;
                    case Keys.Right: keyData = Keys.NumPad6 | ModifierKey; break;
                    case Keys.Home: keyData = Keys.NumPad7 | ModifierKey; break;
                    case Keys.Up: keyData = Keys.NumPad8 | ModifierKey; break;
                    case Keys.PageUp: keyData = Keys.NumPad9 | ModifierKey; break;
                }
            }
            // Control.ModifierKeys reads the live modifier state, so Escape only closes the panel
            // when no modifier is held and the panel is floating.
            if (((keyData & Keys.KeyCode) == Keys.Escape) && (Control.ModifierKeys == Keys.None) && (base.DockState == DockState.Float))
            {
                Hide();
                return true;
            }
            // When a listed control, such as a text box, contains focus, the key goes through
            // normal WinForms processing and not to the game.
            if (DefaultKeyboardHandling != null)
            {
                foreach (Control c in DefaultKeyboardHandling)
                {
                    if (c.ContainsFocus)
                    {
                        return base.ProcessCmdKey(ref msg, keyData);
                    }
                }
            }
            // Keys made only of modifiers go to the base processing so they go on to reach
            // OnKeyDown and OnKeyUp, which report them to the game.
            if (FormHelper.CheckOnlyModifier(keyData))
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
            if (_gameInstance != null)
            {
                _gameInstance.HandleKeyPress(keyData);
            }
            // Returns true even with no game instance, so every remaining key is consumed and
            // never reaches child controls.
            return true;
        }

        /// <summary>
        /// Handles only modifier-only keys, passing them to HandleModifierDown. Other keys go to
        /// the base class, since ProcessCmdKey has already sent them to the game.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (DefaultKeyboardHandling != null)
            {
                foreach (Control c in DefaultKeyboardHandling)
                {
                    if (c.ContainsFocus)
                    {
                        base.OnKeyDown(e);
                        return;
                    }
                }
            }
            if (FormHelper.CheckOnlyModifier(e.KeyData))
            {
                if (_gameInstance != null)
                {
                    _gameInstance.HandleModifierDown(e.KeyData);
                }
                e.Handled = true;
            }
            else {
                base.OnKeyDown(e);
            }
        }
        #endregion

        /// <summary>
        /// Mirrors OnKeyDown for key release, so the game sees each modifier's up event as well as
        /// its down event.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (DefaultKeyboardHandling != null)
            {
                foreach (Control c in DefaultKeyboardHandling)
                {
                    if (c.ContainsFocus)
                    {
                        base.OnKeyUp(e);
                        return;
                    }
                }
            }
            if (FormHelper.CheckOnlyModifier(e.KeyData))
            {
                if (_gameInstance != null)
                {
                    _gameInstance.HandleModifierUp(e.KeyData);
                }
                e.Handled = true;
            }
            else {
                base.OnKeyUp(e);
            }
        }

        [Category("GamePanel Setup")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual Image ToolMenuImage { get; }
        [Category("GamePanel Setup")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IEnumerable<Control> DefaultKeyboardHandling { get; }
        [Category("GamePanel Setup")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual GamePanelTypeFlags GamePanelType { get; }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DockStateVisible
        {
            get { return base.DockState != DockState.Unknown && base.DockState != DockState.Hidden; }
        }

        [Category("GamePanel Setup")]
        [DefaultValue(InitialStates.Visible)]
        public InitialStates InitialState { get; set; } = InitialStates.Visible;

        /// <summary>
        /// Manual Layout can be used to specify the position of the Gamepanel manually. This except to be able to handle any given position.
        /// There is therefore no restriction to the DockState.
        /// </summary>
        /// <returns>True if the Gamepanel decided to handle the manual layout. False otherwise</returns>
        public virtual bool HandleManualLayout(List<GamePanelBase> gamePanels) { return false; }
        /// <summary>
        /// Defaults to 0 for every panel. Subclasses override it to change their value.
        /// </summary>
        public virtual int ManualLayoutPriority
        {
            get { return 0; }
        }

        /// <summary>
        /// LicenseManager.UsageMode also covers the constructor, where DesignMode is still false.
        /// </summary>
        protected bool InDesignMode
        {
            get
            {
                return
                    LicenseManager.UsageMode == LicenseUsageMode.Designtime ||
                    this.DesignMode;
            }
        }

        /// <summary>
        /// Flag values, so both can be combined: a disconnect passes Server | Player (0x3).
        /// </summary>
        [Flags]
        public enum ClearTypeFlags
        {
            Server = 0x1,
            Player = 0x2,
        }
        public enum InitialStates
        {
            Visible,
            Hidden,
        }

        /// <summary>
        /// Skipped in the designer. An empty menu is replaced by null so the tab page shows no
        /// empty context menu.
        /// </summary>
        protected void BuildTabPageMenu()
        {
            if (InDesignMode)
            {
                return;
            }
            var data = CreateTabPageMenu();
            this.TabPageContextMenuStrip = data.Items.Count > 0 ? data : null;
        }
        protected virtual ContextMenuStrip CreateTabPageMenu()
        {
            return CreateContextMenu();
        }
        /// <summary>
        /// Builds the menu from two named data groups taken from the runtime type name. A subclass
        /// named MapPanel looks up "MapPanel_Commands", then "MapPanel_Help". A group the builder
        /// returns as null is skipped.
        /// </summary>
        public virtual ContextMenuStrip CreateContextMenu()
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            GamePanelDataMenuBuilder builderDataMenu = new GamePanelDataMenuBuilder();
            // Every command item built here clicks through to ExecuteGameCommand_Click.
            builderDataMenu.CommandClick += this.ExecuteGameCommand_Click;

            string id = this.GetType().Name;
            string name = id + "_Commands";

            ContextMenuStrip data = builderDataMenu.BuildData(name);
            if (data != null)
            {
                // menu starts empty, so no separator goes before the commands group. The help
                // group gets a separator only when commands were merged first.
                if (menu.Items.Count > 0)
                {
                    data.Items.Insert(0, new ToolStripSeparator());
                }
                ToolStripManager.Merge(data, menu);
            }

            name = id + "_Help";
            data = builderDataMenu.BuildData(name);
            if (data != null)
            {
                if (menu.Items.Count > 0)
                {
                    data.Items.Insert(0, new ToolStripSeparator());
                }
                ToolStripManager.Merge(data, menu);
            }

            return menu;
        }
        /// <summary>
        /// Ignores senders that are not tool strip items and items whose Tag does not hold a
        /// GameCommand. Otherwise it runs the command with this panel as its context.
        /// </summary>
        protected void ExecuteGameCommand_Click(object sender, EventArgs e)
        {
            var itemSender = sender as ToolStripItem;
            if (itemSender == null) return;

            var gc = itemSender.Tag as GameCommand;
            if (gc == null) return;

            gameInstance.ExecuteGameCommand(gc, this);
        }

        /// <summary>
        /// Only a Player event with tag 0 triggers a reset, and then only player-related panel data
        /// is cleared.
        /// </summary>
        private void ServerToClient_Player(object sender, PlayerEventArgs e)
        {
            if (e.tag == 0)
            {
                // The clear may change controls, so it is handed to UIThread and not run directly
                // from this game event.
                this.UIThread(() =>
                {
                    ClearGamePanel(ClearTypeFlags.Player);
                });
            }
        }

        /// <summary>
        /// Only Disconnected is acted on. It clears both server and player data because the whole
        /// session is gone.
        /// </summary>
        private void Connection_OnStatusChanged(object sender, ConnectionStatusEventArgs e)
        {
            switch (e.Status)
            {
                case ConnectionStatuses.Disconnected:
                    this.UIThread(() =>
                {
                    ClearGamePanel(ClearTypeFlags.Server | ClearTypeFlags.Player);
                });
                    break;
            }
        }

        /// <summary>
        /// Empty hook. Subclasses override it to discard data of the kinds named in ClearTypes.
        /// </summary>
        protected virtual void ClearGamePanel(ClearTypeFlags ClearTypes) { }


        /// <summary>
        /// Dispatches on the changed setting's name. Each case writes the new value only to
        /// controls listed by the matching ApplyTheme* property, skips null entries, and assigns
        /// only when the value differs.
        /// </summary>
        protected virtual void ThemeChanged(GameSettingsThemeWindow theme, SettingChangedEventArgs e)
        {
            switch (e.SettingName)
            {
                case "BackgroundColour":
                    if (this.ApplyThemeBackgroundColour != null)
                    {
                        foreach (Control c in this.ApplyThemeBackgroundColour)
                        {
                            if (c != null && c.BackColor != theme.BackgroundColour)
                            {
                                c.BackColor = theme.BackgroundColour;
                            }
                        }
                    }
                    break;
                case "ForegroundColour":
                    if (this.ApplyThemeForegroundColour != null)
                    {
                        foreach (Control c in this.ApplyThemeForegroundColour)
                        {
                            if (c != null && c.ForeColor != theme.ForegroundColour)
                            {
                                c.ForeColor = theme.ForegroundColour;
                            }
                        }
                    }
                    break;
                case "Font":
                    if (this.ApplyThemeFont != null)
                    {
                        foreach (Control c in this.ApplyThemeFont)
                        {
                            if (c != null && c.Font != theme.Font)
                            {
                                c.Font = theme.Font;
                            }
                        }
                    }
                    break;
                // The theme is applied through the dock panel's theme, so nothing happens while
                // the panel is not attached to a themed DockPanel.
                case "Theme":
                    if (this.DockPanel?.Theme != null)
                    {
                        if (this.ApplyThemeToolStrip != null)
                        {
                            foreach (ToolStrip ts in this.ApplyThemeToolStrip)
                            {
                                if (ts != null)
                                {
                                    this.DockPanel.Theme.ApplyToEx(ts);
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// For subclasses to theme a tool strip on demand. It does nothing for a null strip or when
        /// no dock panel theme is available.
        /// </summary>
        protected void ApplyThemeTo(ToolStrip toolStrip)
        {
            if (toolStrip == null || this.DockPanel?.Theme == null)
            {
                return;
            }
            this.DockPanel.Theme.ApplyToEx(toolStrip);
        }
        /// <summary>
        /// Same as ApplyThemeTo but for several strips. A null collection or missing theme makes it
        /// return without change.
        /// </summary>
        protected void ApplyTheme(IEnumerable<ToolStrip> toolStrips)
        {
            if (toolStrips == null || this.DockPanel?.Theme == null)
            {
                return;
            }
            foreach (ToolStrip ts in toolStrips)
            {
                this.DockPanel.Theme.ApplyToEx(ts);
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Category("GamePanel Setup")]
        protected virtual bool AutoSetInterfaceBackgroundColour
        {
            get { return true; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Category("GamePanel Setup")]
        protected virtual bool AutoSetInterfaceForegroundColour
        {
            get { return true; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Category("GamePanel Setup")]
        protected virtual bool AutoSetInterfaceFont
        {
            get { return true; }
        }

        /// <summary>
        /// By default lists only the form itself, or nothing when the matching AutoSet flag is
        /// false. Subclasses override it to add their own controls.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual IEnumerable<Control> ApplyThemeBackgroundColour
        {
            get
            {
                if (!AutoSetInterfaceBackgroundColour)
                {
                    return Enumerable.Empty<Control>();
                }
                return new Control[] { this };
            }
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual IEnumerable<Control> ApplyThemeForegroundColour
        {
            get
            {
                if (!AutoSetInterfaceForegroundColour)
                {
                    return Enumerable.Empty<Control>();
                }
                return new Control[] { this };
            }
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual IEnumerable<Control> ApplyThemeFont
        {
            get
            {
                if (!AutoSetInterfaceFont)
                {
                    return Enumerable.Empty<Control>();
                }
                return new Control[] { this };
            }
        }
        /// <summary>
        /// Empty by default, so the "Theme" setting changes no tool strip until a subclass lists
        /// some.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual IEnumerable<ToolStrip> ApplyThemeToolStrip
        {
            get
            {
                return Enumerable.Empty<ToolStrip>();
            }
        }

        #region Custom Layout

        /// <summary>
        /// Produces "Name:data", where data comes from what SaveCustomLayout wrote. For example, a
        /// panel named "Map" with serialized data "z=2" gives "Map:z=2".
        /// </summary>
        protected override string GetPersistString()
        {
            CustomLayoutData persisted = new CustomLayoutData();
            this.SaveCustomLayout(persisted);
            return string.Format("{0}{1}{2}", this.Name, ':', persisted.GetPersistString());
        }
        /// <summary>
        /// Passes the string straight to CustomLayoutData and then to the LoadCustomLayout hook.
        /// </summary>
        public void SetPersistString(string persist)
        {
            CustomLayoutData data = new CustomLayoutData(persist);
            this.LoadCustomLayout(data);
        }
        /// <summary>
        /// Leaves it to ResetCustomLayout, which does nothing unless overridden.
        /// </summary>
        public void ClearPersistString()
        {
            this.ResetCustomLayout();
        }

        /// <summary>
        /// Empty hooks: the base panel saves, restores and resets no custom layout data.
        /// </summary>
        [Category("GamePanel Setup")]
        protected virtual void SaveCustomLayout(CustomLayoutData layoutData)
        {
        }
        [Category("GamePanel Setup")]
        protected virtual void LoadCustomLayout(CustomLayoutData layoutData)
        {
        }
        [Category("GamePanel Setup")]
        protected virtual void ResetCustomLayout()
        {
        }
        #endregion

        /// <summary>
        /// Centers first, so the form is already positioned when Show with the given owner displays
        /// it.
        /// </summary>
        public void ShowCenterToParent(IWin32Window owner)
        {
            this.CenterToParent();
            this.Show(owner);
        }

        /// <summary>
        /// Empty hooks around loading a dock layout, for subclasses that must prepare or adjust
        /// state.
        /// </summary>
        public virtual void BeforeLoadLayout()
        {
        }
        public virtual void AfterLoadLayout()
        {
        }

        #region Scale Factor
        public event EventHandler<FormScaleFactorEventArgs> FormScaleFactorChanged;

        /// <summary>
        /// Protected and virtual so subclasses can react to a scale change without subscribing to
        /// their own event.
        /// </summary>
        protected virtual void OnFormScaleFactorChanged(FormScaleFactorEventArgs args)
        {
            FormScaleFactorChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Each scaling pass multiplies into the running total. Scaling by 1.25 and then by 1.2
        /// gives 1.5 × 1.5. The event fires after every pass, even one by 1.0.
        /// </summary>
        protected override Rectangle GetScaledBounds(Rectangle bounds, SizeF factor, BoundsSpecified specified)
        {
            Rectangle ret = base.GetScaledBounds(bounds, factor, specified);

            this.FormScaleFactor = new SizeF(this.FormScaleFactor.Width * factor.Width,
                                             this.FormScaleFactor.Height * factor.Height);

            OnFormScaleFactorChanged(new FormScaleFactorEventArgs(FormScaleFactor));

            return ret;
        }
        #endregion


        #region BoundToolStripItems
        /// <summary>
        /// Menu items and buttons whose Checked state follows this panel's visibility.
        /// </summary>
        private List<ToolStripItem> BoundToolStripItems = new List<ToolStripItem>();
        /// <summary>
        /// Null items are ignored. With toggleVisibilityOnClick, clicking the item shows or hides
        /// the panel.
        /// </summary>
        public void AddBoundToolStripItem(ToolStripItem item, bool toggleVisibilityOnClick)
        {
            if (item == null)
            {
                return;
            }
            this.BoundToolStripItems.Add(item);
            if (toggleVisibilityOnClick)
            {
                item.Click += this.boundToolStripItems_Click;
            }
        }

        /// <summary>
        /// Only ToolStripMenuItem and ToolStripButton have Checked set. Other item types are stored
        /// but left unchanged.
        /// </summary>
        public void UpdateBoundToolStripItems()
        {
            foreach (ToolStripItem item in this.BoundToolStripItems)
            {
                ToolStripMenuItem itemMenu = item as ToolStripMenuItem;
                if (itemMenu != null)
                {
                    itemMenu.Checked = this.DockStateVisible;
                }

                ToolStripButton itemBtn = item as ToolStripButton;
                if (itemBtn != null)
                {
                    itemBtn.Checked = this.DockStateVisible;
                }
            }
        }

        /// <summary>
        /// Refreshes the bound items after every dock state change, so their check marks track
        /// show, hide and autohide.
        /// </summary>
        protected override void OnDockStateChanged(System.EventArgs e)
        {
            base.OnDockStateChanged(e);
            UpdateBoundToolStripItems();
        }

        /// <summary>
        /// Same show/hide decision as the togglepanel command.
        /// </summary>
        private void boundToolStripItems_Click(object sender, EventArgs e)
        {
            if (!DockStateVisible)
            {
                this.Show();
            }
            else
            {
                this.Hide();
            }
        }
        #endregion



        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The content area that fills the form. Subclasses place their controls inside it.
        /// </summary>
        protected System.Windows.Forms.Panel gwContent;

        #region Dispose
        /// <summary>
        /// Disposes the designer container when disposing, then lets the base class release the
        /// form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Sizes the form at 284×261 with gwContent filling it. It allows float and the four edge
        /// dock areas but not the document area.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gwContent = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            //
            //gwContent
            //
            this.gwContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gwContent.Location = new System.Drawing.Point(0, 0);
            this.gwContent.Margin = new System.Windows.Forms.Padding(0);
            this.gwContent.Name = "gwContent";
            this.gwContent.Size = new System.Drawing.Size(284, 261);
            this.gwContent.TabIndex = 1;
            //
            //GamePanelBase
            //
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Controls.Add(this.gwContent);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)(((((WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight)             | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop)             | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom)));
            this.Name = "GamePanelBase";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
