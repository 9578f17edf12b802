/*
 * Runs the client's main window: it loads game data and settings, builds the menus, toolbars and
 * quick-key bar, and hosts the game panels in the dock panel dpMain. Plugins and panels are
 * created in FormMain_Load and added to _GamePlugins and _GamePanels, and most later work runs
 * over those two lists. Panel layouts come from the character file, the global default file, an
 * external file or the built-in arrangement; _CurrentLayout records which file is active so a
 * repeated non-forced load does nothing. Connection, login, player and message events from
 * gameInstance drive the server dialogs, the status strip, and the switch between character and
 * default layouts. Setting pages report changes through GsInterface_SettingChanged, which copies
 * each new value onto the window, the dock panel or gameInstance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;

using Common.Settings;
using CrossfireCore.ServerInterface;
using CrossfireCore.ServerConfig.NewClient;
using CrossfireCore.Managers.MessageManagement;
using CrossfireCore.Managers.PlayerManagement;

using Crossfire.Managers;
using Crossfire.GamePanels;
using Crossfire.GamePanels.Settings;
using Crossfire.GameDialog;
using Crossfire.GameSettings;
using Crossfire.GamePlugins;
using Crossfire.Utility;
using Crossfire.Utility.Forms;

using TheBlackRoom.WinForms.Extensions;
using Common.Utility;
using Common.Docking;
using WeifenLuo.WinFormsUI.Docking;
using CrossfireClientCore.QuickKeys;
using CrossfireClientCore.Utility;

namespace Crossfire.Forms
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Sets both the number of quick-key buttons created in InitializeQuickKeys and the column
        /// count of the quick-key table; buttons are labelled "1" up to this value.
        /// </summary>
        private const int QuickKeyButtonCount = 12; //10 for F0-F9, 2 for F10 & F11
        /// <summary>
        /// Holds the quick-key button that was under the mouse when the context menu opened.
        /// cmsQuickKey_Opening sets it, and the Edit and Clear handlers read it and then reset it
        /// to null.
        /// </summary>
        private ToolStripButton _QuickKeySelectedButton;

        /// <summary>
        /// Set in FormMain_Load and read again in FormMain_Shown, which reports the load errors it
        /// collected.
        /// </summary>
        private GamePanelLoader gamePanelLoader;
        private GamePluginLoader gamePluginLoader;
        /// <summary>
        /// Created in the constructor before anything else that needs user-data paths, keybinds or
        /// connection events.
        /// </summary>
        private GameInstance gameInstance;

        /// <summary>
        /// Global settings; their file path comes from gameInstance, so the field is assigned only
        /// after gameInstance exists.
        /// </summary>
        private SettingsManager settingsManager = null;
        private SettingsManager themeManager = null;
        /// <summary>
        /// Null whenever no character is logged in. ServerToClient_Player creates it on character
        /// selection and sets it back to null on logout, and the player-settings menu handlers
        /// check for null first.
        /// </summary>
        private SettingsManager playerSettingsManager = null;

        /// <summary>
        /// The setting pages below are filled in by SetupSettings and SetupThemeSettings.
        /// SettingChanged handlers find their page by comparing the sender against these fields.
        /// </summary>
        private GameSettingsAutoCommands gsAutoCommands = null;
        private GameSettingsGeneral gsGeneral = null;
        private GameSettingsServer gsServer = null;
        private GameSettingsServerProtocol gsServerProtocol = null;
        private GameSettingsMainDisplay gsMainDisplay = null;
        private GameSettingsAdvancedGamePanelConfig gsAdvancedGamePanelConfig = null;
        private GameSettingsThemeServerFonts gsThemeServerFonts = null;
        private GameSettingsThemeWindow gsThemeWindow = null;

        /// <summary>
        /// Path of the layout file most recently loaded or saved, or null while the built-in layout
        /// is active. LoadPanelLayout skips a non-forced reload of the same path, and
        /// SetBuiltInLayout skips a non-forced rebuild while this is null.
        /// </summary>
        private string _CurrentLayout = null;

        /// <summary>
        /// Empty when no character is active. The disconnect handler uses it to decide whether a
        /// logout has to be simulated.
        /// </summary>
        private string _PlayerName = string.Empty;
        List<GamePluginBase> _GamePlugins = new List<GamePluginBase>();
        List<GamePanelBase> _GamePanels = new List<GamePanelBase>();

        /// <summary>
        /// Sources a panel layout can come from. GetLayoutFilename only gives file paths for
        /// Default and Character; External needs a path from the caller, and BuiltIn means the
        /// code-driven arrangement in SetBuiltInLayout.
        /// </summary>
        public enum LayoutLocations
        {
            BuiltIn = 0,
            [Description("Default Layout")]
            Default = 1,
            [Description("Character Layout")]
            Character = 2,
            [Description("External File")]
            External = 3,
        }

        #region "Local Commands"

        /// <summary>
        /// Names of the client-side commands. FormMain_Load registers each with the user command
        /// manager, and LocalCommandHandler compares the incoming command against the same fields.
        /// </summary>
        private static class LocalCommands
        {
            public static string ListCommands = "localcommands";
            public static string ListPanels = "listpanels";
            public static string LoadDefaultLayout = "loaddefaultlayout";
            public static string LoadCharacterLayout = "loadcharacterlayout";
            public static string LoadLayoutFile = "loadlayoutfile";
            public static string EchoMessage = "echo";
        }
        #endregion

        #region "FormMain Initialization and Loading"

        /// <summary>
        /// The order matters here: controls must exist before the quick keys are added to their
        /// strip, gameInstance must exist before the settings paths can be found, and the settings
        /// pages must be loaded before gsMainDisplay and gsThemeWindow are read to size and theme
        /// the window.
        /// </summary>
        public FormMain()
        {
            // Creates the designer controls, including toolStripQuickKeys and dpMain, which the
            // rest of the constructor uses directly.
            InitializeComponent();

            // Replaces the designer title "Crossfire" with the full client name.
            Text = "Crossfire DockWindow Client v0.8.8.0";

            // Fills the quick-key strip now so its buttons exist before any settings or panels are
            // hooked up.
            InitializeQuickKeys();

            #region "Setup the GameInstance"
            gameInstance = new GameInstance();

            // The settings and theme managers each read their own global user-data file. They must
            // be created before SetupSettings and SetupThemeSettings request pages from them.
            settingsManager = new SettingsManager(gameInstance.GetUserDataFileName(UserData.Scopes.Global, "settings"), "Settings");
            themeManager = new SettingsManager(gameInstance.GetUserDataFileName(UserData.Scopes.Global, "theme"), "Theme");

            //Load game data file
            CrossfireData.GameDataLoader.LoadGameDataFile(Path.Combine("GameData", "GameData.xml"));

            //Load game data commands folder
            CrossfireData.GameDataLoader.LoadGameDataFolder(Path.Combine("GameData", "Commands"), "*.*");

            //Load game data local commands folder
            CrossfireData.GameDataLoader.LoadGameDataFolder(Path.Combine("GameData", "LocalCommands"), "*.*");

            //load gamepanel data folder
            CrossfireData.GameDataLoader.LoadGameDataFolder(Path.Combine("GameData", "GamePanels"), "*.*");

            //Load game data DM commands folder
            CrossfireData.GameDataLoader.LoadGameDataFolder(Path.Combine("GameData", "Commands", "DM"), "*.*");

            //Load game resource icon folder
            CrossfireResources.GameResourceLoader.LoadGameResourceFolder(Path.Combine("GameResources", "Icons"), "*.*");

            //Load game resource command folder
            CrossfireResources.GameResourceLoader.LoadGameResourceFolder(Path.Combine("GameResources", "Commands"), "*.*");

            //load game resource gamepanels folder
            CrossfireResources.GameResourceLoader.LoadGameResourceFolder(Path.Combine("GameResources", "GamePanels"), "*.*");

            // Both calls request their pages and fire SettingChanged at once, so stored values are
            // applied to the status strip, toolbars, dock portions and gameInstance before the
            // window is shown.
            SetupSettings();
            SetupThemeSettings();
            #endregion

            //Load default keybindings
            gameInstance.KeybindManager.LoadDefaultBindings(Path.Combine("GameData", "Keybinds.xml"));

            #region "Setup the Main Window"
            // The form size comes from the main display page; maximizing, when asked for, is
            // applied on top of that size.
            Size = gsMainDisplay.StartupSize;
            if (gsMainDisplay.MaximizeOnStartup)
                WindowState = FormWindowState.Maximized;

            // Any unrecognised theme value falls to the light theme here. This differs from
            // ChangeDockPanelTheme, which leaves the theme unchanged for an unknown value. Setting
            // Theme directly works because no content is docked yet.
            switch (gsThemeWindow.Theme)
            {
                default:
                case GameSettingsThemeWindow.Themes.Light:
                    dpMain.Theme = vS2015LightTheme1;
                    break;
                case GameSettingsThemeWindow.Themes.Dark:
                    dpMain.Theme = vS2015DarkTheme1;
                    break;
                case GameSettingsThemeWindow.Themes.Blue:
                    dpMain.Theme = vS2015BlueTheme1;
                    break;
            }

            // The portions copied from settings give the share of the panel each side dock area
            // takes. SetBuiltInLayout copies them again, because a loaded layout file can carry
            // other values.
            dpMain.DockLeftPortion = gsMainDisplay.DockLeftPortion;
            dpMain.DockRightPortion = gsMainDisplay.DockRightPortion;
            dpMain.DockTopPortion = gsMainDisplay.DockTopPortion;
            dpMain.DockBottomPortion = gsMainDisplay.DockBottomPortion;

            // The dock theme only styles docked content, so the menu strip, toolbars, status strip
            // and quick-key menu are themed separately, using whichever theme the switch above
            // picked.
            ApplyDockPanelTheme();

            //Setup the Lock Layout setting.
            //  The binding handles the inital lock setting based off the setting value
            //  The event handler does the docking as the checkbox is changed
            gsMainDisplay.BindSetting(lockDockingToolStripMenuItem, "Checked", "LockDocking");
            #endregion
        }

        /// <summary>
        /// Turns keystrokes that reach the main window into game key presses and returns true, so
        /// WinForms treats them as handled. When a dock panel is active or holds focus, it returns
        /// false without handling the key, so the focused panel receives it.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            //Let the active form process the key command, if there is one
            // (under Mono the dock panel does not track focus, so a focused panel counts too)
            if (dpMain.ActiveContent != null || dpMain.ContainsFocus)
                return false;

            //system key check references:
            //  https://stackoverflow.com/a/15598873
            //  https://stackoverflow.com/a/39016064
            //  https://stackoverflow.com/a/19005280
            bool isSystemKey = ((int)msg.LParam >> 24 & 0x1) != 0;

            // Only keys pressed without any modifier, and without bit 24 of the message's lParam
            // set, are remapped. That bit is the Win32 extended-key flag. It is set by the
            // separate arrow and navigation keys and clear for the same keys coming from the
            // numeric keypad with NumLock off, so only keypad presses are rewritten.
            if ((keyData & Keys.Modifiers) == 0 && !isSystemKey)
            {
                /* Without modifiers, here are the mapping of keys we gather detailed
                 * information about.
                 */
                switch (keyData)
                {
                    // Each case maps a keypad key seen with NumLock off onto the matching NumPad
                    // digit with Shift added, so keybinds can tell it apart from the dedicated
                    // key. For example, keypad 8 arrives as Keys.Up with bit 24 clear and becomes
                    // NumPad8 | Shift, while the real Up arrow keeps Keys.Up.
                    case Keys.Insert:
                        keyData = Keys.NumPad0 | Keys.Shift;
                        break;

                    case Keys.End:
                        keyData = Keys.NumPad1 | Keys.Shift;
                        break;

                    case Keys.Down:
                        keyData = Keys.NumPad2 | Keys.Shift;
                        break;

                    // Keys.Next is Page Down, which sits on keypad 3; Keys.Prior below is Page Up
                    // on keypad 9.
                    case Keys.Next:
                        keyData = Keys.NumPad3 | Keys.Shift;
                        break;

                    case Keys.Left:
                        keyData = Keys.NumPad4 | Keys.Shift;
                        break;

                    case Keys.Clear:    //On Shifted NumPad
                        keyData = Keys.NumPad5 | Keys.Shift;
                        break;

                    case Keys.Right:
                        keyData = Keys.NumPad6 | Keys.Shift;
                        break;

                    case Keys.Home:
                        keyData = Keys.NumPad7 | Keys.Shift;
                        break;

                    case Keys.Up:
                        keyData = Keys.NumPad8 | Keys.Shift;
                        break;

                    case Keys.Prior:
                        keyData = Keys.NumPad9 | Keys.Shift;
                        break;
                }
            }

            //if no non-modifier key was pressed, IE. the user just pressed a single
            //  modifier key (CTRL, SHIFT or ALT), just process it normally.
            //This will also allow the user to modify the modifier, IE. pressing just
            //  SHIFT+CTRL will be set to just CTRL key
            if (FormHelper.CheckOnlyModifier(keyData))
                return base.ProcessCmdKey(ref msg, keyData);

            // Every other non-modifier key, including the remapped keypad keys, goes to
            // gameInstance for keybind handling. The return of true stops the key from reaching
            // menus or controls.
            gameInstance.HandleKeyPress(keyData);

            return true;
        }

        /// <summary>
        /// Presses of a lone modifier (Ctrl, Shift or Alt) are reported to gameInstance and marked
        /// handled. Other keys go through normal WinForms processing.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (FormHelper.CheckOnlyModifier(e.KeyData))
            {
                gameInstance.HandleModifierDown(e.KeyData);
                e.Handled = true;
            }
            else
                base.OnKeyDown(e);
        }

        /// <summary>
        /// Mirrors OnKeyDown for releases, so gameInstance sees both the press and the release of
        /// each lone modifier key.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (FormHelper.CheckOnlyModifier(e.KeyData))
            {
                gameInstance.HandleModifierUp(e.KeyData);
                e.Handled = true;
            }
            else
                base.OnKeyUp(e);
        }

        /// <summary>
        /// Runs once when the form loads. It wires game events, registers local commands, creates
        /// plugins and panels, builds the menus and toolbars, picks the first layout, and then
        /// re-raises setting changes now that every plugin and panel has its settings managers.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            #region "Setup game events"

            // Events are subscribed before any plugin or panel is created, so the window handles
            // connection, login and player events from the start.
            gameInstance.OnLogin += GameInstance_OnLogin;
            gameInstance.Connection.OnStatusChanged += Connection_OnStatusChanged;
            gameInstance.Connection.OnError += Connection_OnError;

            gameInstance.ServerToClient.Failure += ServerToClient_Failure;
            gameInstance.ServerToClient.AccountPlayer += ServerToClient_AccountPlayer;
            gameInstance.ServerToClient.Player += ServerToClient_Player;
            gameInstance.ServerToClient.Query += ServerToClient_Query;
            gameInstance.MessageManager.Message += MessageManager_Message;
            gameInstance.PlayerManager.DataChanged += PlayerManager_DataChanged;

            gameInstance.ServerToClient.NewMap += ServerToClient_NewMap;
            gameInstance.ServerToClient.Sound += ServerToClient_Sound;
            gameInstance.ServerToClient.Music += ServerToClient_Music;
            gameInstance.UserCommandManager.OnUserCommand += UserCommandManager_OnUserCommand;

            //Register the local commands
            gameInstance.UserCommandManager.RegisterLocalCommand(LocalCommands.ListCommands, LocalCommandHandler, "Lists user commands: Optional [help] for details");
            // Every local command goes to LocalCommandHandler, which tells them apart by the
            // command string. The text passed here is what "localcommands help" lists.
            gameInstance.UserCommandManager.RegisterLocalCommand(LocalCommands.ListPanels, LocalCommandHandler, "Lists game panels");
            gameInstance.UserCommandManager.RegisterLocalCommand(LocalCommands.LoadDefaultLayout, LocalCommandHandler, "Loads the default layout");
            gameInstance.UserCommandManager.RegisterLocalCommand(LocalCommands.LoadCharacterLayout, LocalCommandHandler, "Loads the layout for the character");
            gameInstance.UserCommandManager.RegisterLocalCommand(LocalCommands.LoadLayoutFile, LocalCommandHandler, "Loads a Layout File");
            gameInstance.UserCommandManager.RegisterLocalCommand(LocalCommands.EchoMessage, LocalCommandHandler, "Adds a message to the message panel");

            #endregion

            // QuickKey keeps a static reference to the game instance. It is set here because the
            // quick-key buttons were created in the constructor, before this point.
            QuickKey.gameInstance = gameInstance;

            #region "Setup the game plugins and panels"
            gamePluginLoader = new GamePluginLoader();
            gamePanelLoader = new GamePanelLoader();

            // Plugins are set up in order of their type name, so the setup order stays the same no
            // matter what order the loader found them in.
            foreach (GamePluginBase gp in gamePluginLoader.GamePlugins.OrderBy(x => x.GetType().Name))
                InitGamePlugin(gp);

            // Only panels whose type is enabled in the advanced panel config are used. They are
            // initialised in ManualLayoutPriority order, which is also their order in _GamePanels,
            // the list that HandleManualLayout and the layout loops go through.
            foreach (GamePanelBase gp in gamePanelLoader.GamePanels.Where(x => gsAdvancedGamePanelConfig.HasEnabledFlag(x.GamePanelType)).OrderBy(x => x.ManualLayoutPriority))
                InitGamePanel(gp);

            // Needs _GamePanels to be complete, because the builders take a copy of it to match
            // panel commands against.
            SetupMenuAndToolbar();
            #endregion

            // The global default layout file is tried first. If it is missing or fails to load,
            // the built-in layout is forced. After a file load, the dock z-order is set again once
            // the loaded layout is in place.
            if (!LoadPanelLayout(LayoutLocations.Default, true))
                SetBuiltInLayout(true);
            else
                SetDockZOrder();

            //Force the setting changed handler to update with global settings
            settingsManager.ManuallyTriggerSettingChanged();
            // Done last so the global and theme values reach handlers that the plugins and panels
            // could only attach after InitGamePlugin and InitGamePanel gave them the managers.
            themeManager.ManuallyTriggerSettingChanged();
        }

        #endregion

        #region "QuickKey Methods"

        /// <summary>
        /// Lays out the quick-key strip as a one-row table with one equal-percentage column per
        /// button. Every column gets 100 percent, so each ends up with the same share: on the
        /// 1008-pixel designer width each of the 12 cells is about 84 pixels wide before margins.
        /// </summary>
        private void InitializeQuickKeys()
        {
            // The designer sets the strip's LayoutStyle to Table, so its LayoutSettings is a
            // TableLayoutSettings and this cast yields a usable object.
            var settings = toolStripQuickKeys.LayoutSettings as TableLayoutSettings;

            // Clear any existing rows/columns
            settings.RowCount = 1;
            // The single row takes the full strip height, so SizeToFit scales the button images to
            // the 40-pixel strip.
            settings.RowStyles.Clear();
            settings.RowStyles.Add(new RowStyle(SizeType.Percent, 100));

            // Now create a column for each shortcut
            settings.ColumnCount = QuickKeyButtonCount;
            settings.ColumnStyles.Clear();

            // Create and Configure a Quick Key (1 - 12/F1 - F12)
            for (int c = 0; c < QuickKeyButtonCount; c++)
            {
                // Button labels start at "1", so column c holds key c + 1. The true flag is passed
                // to QuickKey's factory as it stands.
                var button = QuickKey.CreateQuickKey((c + 1).ToString(), true);
                button.ImageScaling = ToolStripItemImageScaling.SizeToFit;
                button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                button.Dock = DockStyle.Fill;
                button.Margin = new Padding(3, 3, 2, 6);
                button.Checked = true;

                // Docking is done using columns and rows
                settings.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
                toolStripQuickKeys.Items.Add(button);
                // Each button is pinned to column c of row 0, so the buttons keep left-to-right
                // key order no matter how the table lays out its items.
                settings.SetCellPosition(button, new TableLayoutPanelCellPosition(c, 0));
            }
            // Forces a layout pass after all cells are assigned, so the buttons take their table
            // positions at once.
            toolStripQuickKeys.PerformLayout();

            // QuickKey raises this event when it shows its own command menu. That menu is separate
            // from the form's strips, so the current dock theme is applied to it each time it is
            // shown, which keeps it in step with later theme changes.
            QuickKey.QuickKeyShowCommandsContextMenu += (s, e) =>
            {
                /*Since this context menu is not attached to a form/panel, we need to
                 * "manually" set the look of the menu here
                 */
                var theme = dpMain?.Theme;
                theme?.ApplyToEx(e.QuickKeyContextMenuStrip);
            };
        }

        /// <summary>
        /// The button under the mouse is the one ToolStrip reports as Selected, and that becomes
        /// the target for Edit and Clear. Right-clicking empty space or a disabled button finds no
        /// usable button, and cancelling stops the menu from appearing.
        /// </summary>
        private void cmsQuickKey_Opening(object sender, CancelEventArgs e)
        {
            _QuickKeySelectedButton = toolStripQuickKeys.Items.OfType<ToolStripButton>().FirstOrDefault(x => x.Selected);

            if ((_QuickKeySelectedButton == null) || (_QuickKeySelectedButton.Enabled == false))
                e.Cancel = true;
        }

        /// <summary>
        /// Opens the settings dialog showing every quick key's settings, with the clicked key's
        /// page selected first. The stored button is cleared on both the early and normal paths, so
        /// a stale button is never reused.
        /// </summary>
        private void tsmiEditQuickKey_Click(object sender, EventArgs e)
        {
            if (_QuickKeySelectedButton == null)
                return;

            var quickKeyID = QuickKey.GetQuickKeyID(_QuickKeySelectedButton);

            if (quickKeyID == null)
            {
                _QuickKeySelectedButton = null;
                return;
            }

            _QuickKeySelectedButton = null;

            // Builds the settings for every button in strip order. GetSettingsDisplay then wraps
            // them for the dialog through the player settings manager, so this path uses
            // playerSettingsManager.
            var settings = toolStripQuickKeys.Items.OfType<ToolStripButton>().Select(x => QuickKey.GetQuickKeyID(x)).Select(x => QuickKey.GetSettings(x));

            var allSettings = playerSettingsManager.GetSettingsDisplay(settings);
            var thisSetting = playerSettingsManager.GetSettingsDisplay(QuickKey.GetSettings(quickKeyID));

            var frm = new GamePanelSettings { SettingsDisplay = allSettings, InitialSettingsDisplay = thisSetting };
            frm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            frm.Text = "Quick Key Settings";

            // The dialog is centered on the main window by the ShowCenterToParent extension.
            frm.ShowCenterToParent(this);
        }

        /// <summary>
        /// Clears the quick key under the mouse when the click happened. A button with no quick-key
        /// ID is ignored, but the stored button is still reset.
        /// </summary>
        private void tsmiClearQuickKey_Click(object sender, EventArgs e)
        {
            if (_QuickKeySelectedButton == null)
                return;

            var quickKeyID = QuickKey.GetQuickKeyID(_QuickKeySelectedButton);

            if (quickKeyID != null)
                QuickKey.ClearQuickKey(quickKeyID);

            _QuickKeySelectedButton = null;
        }
        #endregion

        #region "Menu and Toolbar Methods"
        /// <summary>
        /// Builds the panel menus and toolbar from game-data definitions and merges them into the
        /// main window. Commands that name a panel are matched by the builders. Panels no
        /// definition mentions get generated entries: menu items go under their MenuGroup menu or
        /// Extra, and toolbar buttons go after a single separator.
        /// </summary>
        private void SetupMenuAndToolbar()
        {
            // The builder copies _GamePanels into its own list and removes each panel as a
            // definition claims it. The list it has left afterwards is the unclaimed panels, and
            // _GamePanels itself is not changed.
            MainWindowMenuBuilder panelMenu = new MainWindowMenuBuilder(dpMain.DocumentStyle, _GamePanels);
            panelMenu.CommandClick += ExecuteGameCommand_Click;
            // Builds the strip named by this game-data ID. A null result means there is no such
            // definition, and this whole block is skipped.
            var menu = panelMenu.BuildData("MainWindowMenu_Panels");
            if (menu != null)
            {
                foreach (ToolStripDropDownItem item in menu.Items.OfType<ToolStripDropDownItem>())
                {
                    // A top-level menu with no dropdown items would open an empty list, so such
                    // menus are hidden instead.
                    if (!item.HasDropDownItems)
                        item.Visible = false;
                }

                //Add the panel menu items into the Panel Layout menu
                int tsmLayoutIndex = mainMenuStrip.Items.IndexOf(tsmLayout);

                // A snapshot is walked because inserting a ToolStripItem into another strip moves
                // it out of menu.Items. The pre-increment places each item right after the one
                // before: with tsmLayout at index 1, the items go to 2, 3 and so on, ahead of
                // Extra.
                foreach (ToolStripItem item in menu.Items.OfType<ToolStripItem>().ToList())
                    mainMenuStrip.Items.Insert(++tsmLayoutIndex, item);
            }

            //Add in the special game panel generated menu items
            foreach (var gp in panelMenu.GamePanels)
            {
                // Looks for a top-level item in the built menu whose Name equals the panel's
                // MenuGroup, and uses tsmExtra when no such item is found.
                var menuItem = menu?.Items.OfType<ToolStripMenuItem>().FirstOrDefault(x => x.Name == gp.MenuGroup);
                if (menuItem == null)
                    menuItem = tsmExtra;

                var item = new ToolStripMenuItem
                {
                    Name = @"tsm" + gp.Name,
                    Text = gp.Text,
                    Image = gp.ToolMenuImage
                };

                // AddGamePanelMenuItem returns false only for a null panel. The unused item is
                // then disposed rather than left unowned.
                if (panelMenu.AddGamePanelMenuItem(item, gp))
                    menuItem.DropDownItems.Add(item);
                else
                    item.Dispose();
            }

            //Show the extra menu item if needed
            tsmExtra.Visible = tsmExtra.HasDropDownItems;

            //Show the panel menu if it has any subitems
            menu = panelMenu.BuildData("MainWindowMenu");
            // The second definition is merged with MergeAction.Append, so its top-level menus go
            // after the existing ones, which places them after Help.
            if (menu != null)
            {
                foreach (ToolStripDropDownItem item in menu.Items.OfType<ToolStripDropDownItem>())
                {
                    if (!item.HasDropDownItems)
                        item.Visible = false;
                }

                //merge the two menus together
                foreach (ToolStripItem item in menu.Items)
                    item.MergeAction = MergeAction.Append;

                // ToolStripManager.Merge carries each source item to the target according to its
                // MergeAction, here appending them.
                ToolStripManager.Merge(menu, mainMenuStrip);
            }

            // A separate builder with its own copy of _GamePanels, so claims made by the menu
            // definitions do not affect which panels get toolbar buttons.
            MainWindowToolbarBuilder panelToolbar = new MainWindowToolbarBuilder(dpMain.DocumentStyle, _GamePanels);
            panelToolbar.CommandClick += ExecuteGameCommand_Click;
            ToolStrip toolbar = panelToolbar.BuildData("MainWindowToolbar_Panels");
            if (toolbar != null)
            {
                //merge the two toolstrips together
                foreach (ToolStripItem item in toolbar.Items)
                    item.MergeAction = MergeAction.Append;

                // The panel toolbar definition is appended to toolStripMain before any generated
                // buttons, so defined buttons come first.
                ToolStripManager.Merge(toolbar, toolStripMain);
            }

            //Add in the special game panel generated toolbar items, if needed
            bool separatorAdded = false;
            foreach (var gp in panelToolbar.GamePanels)
            {
                // A panel whose toolbar display style is None gets no generated button.
                if (gp.ToolBarDisplayStyle == ToolStripItemDisplayStyle.None)
                    continue;

                // The checked state starts from the panel's current visibility; binding it to the
                // panel below keeps it in step from then on.
                var toolStripButton = new ToolStripButton
                {
                    Checked = gp.DockStateVisible,
                    DisplayStyle = gp.ToolBarDisplayStyle,
                    Image = gp.ToolMenuImage,
                    Name = @"tsb" + gp.Name,
                    Text = gp.Text
                };

                // Returns false for document panels in DockingSdi mode, where there is no toggle;
                // the button is then disposed. The separator is added only before the first
                // accepted button, so it appears once and only if at least one button follows.
                if (panelToolbar.AddGamePanelToolbar(toolStripButton, gp))
                {
                    if (!separatorAdded)
                    {
                        separatorAdded = true;
                        toolStripMain.Items.Add(new ToolStripSeparator());
                    }

                    toolStripMain.Items.Add(toolStripButton);
                }
                else
                    toolStripButton.Dispose();
            }

            //Show the panel menu if it has any subitems
            toolbar = panelToolbar.BuildData("MainWindowToolbar");
            // The general toolbar definition is appended last, after the panel buttons and any
            // generated toggles.
            if (toolbar != null)
            {
                //merge the two toolstrips together
                foreach (ToolStripItem item in toolbar.Items)
                    item.MergeAction = MergeAction.Append;

                ToolStripManager.Merge(toolbar, toolStripMain);
            }
        }
        #endregion

        #region "Panel and Layout Methods"

        /// <summary>
        /// Move well known docking panels to where they are known to appear
        /// </summary>
        private void SetDockZOrder()
        {
           // Top and Bottom are passed false and Left and Right true, so the side docks are the
           // ones given the full panel edge. Both layout loaders call this after clearing the
           // panel, before positioning content.
           dpMain.UpdateDockWindowZOrder(DockStyle.Top, false);
           dpMain.UpdateDockWindowZOrder(DockStyle.Bottom, false);
           dpMain.UpdateDockWindowZOrder(DockStyle.Left, true);
           dpMain.UpdateDockWindowZOrder(DockStyle.Right, true);
        }

        /// <summary>
        /// Sets up the dockpanel with an internal/built-in layout
        /// </summary>
        /// <param name="forceReload">
        /// Forces the reloading of the panel layout
        /// </param>
        private void SetBuiltInLayout(bool forceReload)
        {
            // _CurrentLayout is null only while the built-in layout is in use, so a non-forced
            // call in that state does nothing. That lets disconnect and logout keep the user's
            // current arrangement.
            if (_CurrentLayout == null && !forceReload)
                return;

            // Marks the built-in layout as active, so a later non-forced LoadPanelLayout of any
            // file will run.
            _CurrentLayout = null;

            // The order is: panels are told a layout change is starting, dock layout is suspended,
            // and every panel is detached before anything is placed again. The matching Resume and
            // AfterLoadLayout calls run at the end.
            _GamePanels.ForEach(x => x.BeforeLoadLayout());
            dpMain.SuspendDockLayout(true);
            CloseAllContents();

            SetDockZOrder();

            // Restores the configured dock portions, which a file layout loaded earlier may have
            // changed.
            dpMain.DockLeftPortion = gsMainDisplay.DockLeftPortion;
            dpMain.DockRightPortion = gsMainDisplay.DockRightPortion;
            dpMain.DockTopPortion = gsMainDisplay.DockTopPortion;
            dpMain.DockBottomPortion = gsMainDisplay.DockBottomPortion;

            foreach (GamePanelBase gp in _GamePanels)
            {
                // Each panel is placed by its own manual layout, or by its ShowHint, and its
                // persist string is cleared so the built-in layout carries no per-panel state left
                // from a file.
                LayoutGamePanel(gp);
                gp.ClearPersistString();
            }

            // Visible panels are shown in reverse list order, so the panel earliest in _GamePanels
            // is shown last and, when several share a pane, becomes the one on top. Bound menu
            // items and buttons are updated for every panel, hidden or not.
            foreach (GamePanelBase gp in _GamePanels.ToArray().Reverse())
            {
                if (gp.InitialState == GamePanels.GamePanelBase.InitialStates.Visible)
                    gp.Show();

                gp.UpdateBoundToolStripItems();
            }

            // Layout resumes only after every panel has been placed and shown, so the dock panel
            // arranges the final state in one pass.
            dpMain.ResumeDockLayout(true);
            _GamePanels.ForEach(x => x.AfterLoadLayout());
        }

        /// <summary>
        /// Gets the layout filename for the given layout
        /// </summary>
        /// <param name="location">The layout to get the filename of</param>
        private string GetLayoutFilename(LayoutLocations location)
        {
            // Only Default and Character map to user-data files, one global and one per character.
            // BuiltIn and External give an empty string, which callers treat as "no known file".
            switch (location)
            {
                case LayoutLocations.Default:
                    return gameInstance.GetUserDataFileName(UserData.Scopes.Global, "layout");
                case LayoutLocations.Character:
                    return gameInstance.GetUserDataFileName(UserData.Scopes.Character, "layout");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Saves the panel layout on the local filesystem
        /// </summary>
        /// <param name="location">The location to save the layout to</param>
        /// <param name="filename">
        /// (optional) If the location isn't LayoutLocations.External, then the filename
        /// is ignored. If the location is External, this is a filename to load
        /// </param>
        /// <returns>
        /// False if the layout was not saved
        /// </returns>
        private bool SavePanelLayout(LayoutLocations location, string filename = "")
        {
            /* If the filename isn't specified, then we're exporting
             * to one of the known layout locations.
             */
            if (string.IsNullOrEmpty(filename))
                filename = GetLayoutFilename(location);

            // Covers an External save with no filename, or any scope for which gameInstance
            // returned no path.
            if (string.IsNullOrWhiteSpace(filename))
                return false;

            try
            {
                // Focus is moved back to the game before saving. The path is then stored as
                // current, so loading the same file later without force does nothing.
                gameInstance.Refocus();
                dpMain.SaveAsXml(filename, Encoding.UTF8);
                _CurrentLayout = filename;
                return true;
            }
            catch
            {
                // Any failure while writing, such as a bad path or denied access, is reported only
                // as a false return. The caller shows its own message.
                return false;
            }
        }

        /// <summary>
        /// Loads the panel layout from the local filesystem
        /// </summary>
        /// <param name="location">
        /// The location to load the layout/configuration from.
        /// </param>
        /// <param name="forceReload">
        /// Forces the reloading of the panel layout
        /// </param>
        /// <param name="filename">
        /// (optional) If the location isn't LayoutLocations.External, then the filename
        /// is ignored. If the location is External, this is a filename to load
        /// </param>
        /// <returns>
        /// True if the layout was loaded from the file, false if not found or couldn't
        /// be loaded
        /// </returns>
        private bool LoadPanelLayout(LayoutLocations location, bool forceReload, string filename = "")
        {
            // BuiltIn has no file and always reports success. Whether it rebuilds depends on
            // forceReload and on whether the built-in layout is already active.
            if (location == LayoutLocations.BuiltIn)
            {
                SetBuiltInLayout(forceReload);
                return true;
            }

            /* See if the passed in filename exists, the user may want to
             * force a specific file.
             */
            if (string.IsNullOrEmpty(filename))
                filename = GetLayoutFilename(location);

            // An explicit filename is used as given. Otherwise the known location's path is used.
            // A missing file returns false without touching the current layout, so callers can
            // fall back to another source.
            if (string.IsNullOrWhiteSpace(filename))
                return false;

            if (!File.Exists(filename))
                return false;

            // A non-forced load of the file already in use is treated as success without
            // reloading. For example, logging into a character with no character layout loads
            // Default without force, which keeps any rearranging done since Default was loaded.
            if ((_CurrentLayout == filename) && !forceReload)
                return true;

            try
            {
                _GamePanels.ForEach(x => x.BeforeLoadLayout());
                dpMain.SuspendDockLayout(true);
                CloseAllContents();

                SetDockZOrder();

                // DeserializeContent maps each saved persist string back to a panel from
                // _GamePanels. Panels the file does not mention are left with no Pane.
                dpMain.LoadFromXml(filename, DeserializeContent);

                foreach (GamePanelBase gp in _GamePanels)
                {
                    //any games panels that we didn't get in the new layout get setup to the defaults
                    if (gp.Pane == null)
                    {
                        // Panels missing from the file, such as ones enabled after it was saved,
                        // are placed the built-in way so they are not lost.
                        GameInstance.Logger.Warning("Saved layout does not contain panel {0}", gp.Name);
                        LayoutGamePanel(gp);
                        gp.ClearPersistString();
                    }

                    gp.UpdateBoundToolStripItems();
                }

                // Set only after a load finishes without an exception. A failed load leaves the
                // previous value in place.
                _CurrentLayout = filename;
                return true;
            }
            catch (Exception ex)
            {
                GameInstance.Logger.Error("Exception: {0}", ex.Message);
                return false;
            }
            finally
            {
                // Runs on success and on failure alike, so dock layout is always resumed and
                // panels always get AfterLoadLayout once BeforeLoadLayout has run.
                dpMain.ResumeDockLayout(true);
                _GamePanels.ForEach(x => x.AfterLoadLayout());

                gameInstance.Refocus();
            }
        }

        /// <summary>
        /// Resets the panel layout in the local filesystem
        /// </summary>
        /// <param name="location">The layout to reset</param>
        private void ResetPanelLayout(LayoutLocations location)
        {
            // Only Default and Character can be removed. Any other location returns at once. Each
            // asks for confirmation, with Cancel as the default button, before anything is
            // deleted.
            switch (location)
            {
                default:
                    return;

                case LayoutLocations.Default:
                    if (MessageBox.Show(this,
                        "Are you sure you wish to remove the global default panel layout?\r\n\r\n" +
                        "The global default layout will be reset back to the built-in panel layout.",
                        Program.Name, MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)
                        == DialogResult.Cancel)
                        return;
                    break;

                case LayoutLocations.Character:
                    if (MessageBox.Show(this,
                        "Are you sure you wish to remove the panel layout saved to the current character?\r\n\r\n" +
                        "The current layout will be reset back to the default panel layout.",
                        Program.Name, MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)
                        == DialogResult.Cancel)
                        return;
                    break;
            }


            // The known file for the location is deleted. A missing file or a failed delete is
            // reported and ends the method without changing the layout.
            var filename = GetLayoutFilename(location);
            if (string.IsNullOrWhiteSpace(filename))
                return;

            if (!File.Exists(filename))
            {
                MessageBox.Show(this, $"Layout not found: {location}",
                    Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }

            try
            {
                File.Delete(filename);
            }
            catch
            {
                MessageBox.Show(this, $"Failed to remove layout: {location}",
                    Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }

            // When the deleted file was the active layout, a new one is picked. A removed
            // character layout falls back to the global default if it loads, and otherwise to the
            // built-in layout. A removed default goes straight to built-in.
            if (_CurrentLayout == filename)
            {
                if (location != LayoutLocations.Default)
                {
                    if (LoadPanelLayout(LayoutLocations.Default, true))
                        return;
                }

                SetBuiltInLayout(true);
            }

            MessageBox.Show(this, $"Removed layout: {location}",
                Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Controls how dock panel objects are found/deserialized when loading panel layouts
        /// </summary>
        /// <param name="persistString"></param>
        /// <returns></returns>
        private IDockContent DeserializeContent(string persistString)
        {
            /* To allow multiple of the same panels to be loaded/saved, we store it
             * with a persist string, the first ':' character handles the panel name,
             * after that it is the persist string.
             *
             * FWIW, this is what happens in the deserialize method:
             * https://github.com/dockpanelsuite/dockpanelsuite/blob/562d312b47cf2e72ef7a4b503580da69c3000c23/WinFormsUI.Docking/DockPanel.cs#L1773-L1779
             *
             * The reason for the GetType() is because the GetContentFromPersistString() method does not
             * actually do any reflection stuff, so you cannot do something custom like this. 
             */
            var index = persistString.IndexOf(':');
            // The text before the first ':' is the panel name and the rest goes to the panel. For
            // example, "Map:abc" gives name "Map" and data "abc", "Map" gives empty data, "A:b:c"
            // gives "A" and "b:c", and ":abc" returns null at once because there is no name.
            string gamePanelName = persistString;
            string gamePanelPersistString = string.Empty;

            if (index != -1)
            {
                if (index == 0)
                    return null;

                gamePanelName = persistString.Substring(0, index);
                gamePanelPersistString = persistString.Substring(index + 1);
            }

            // Matches by panel Name, taking the first match, so only panels in _GamePanels can be
            // restored. A name not found is logged and null is returned for that entry.
            var item = _GamePanels.FirstOrDefault(x => x.Name == gamePanelName);
            if (item == null)
                GameInstance.Logger.Error("Saved layout contains unknown panel {0}", gamePanelName);

            item?.SetPersistString(gamePanelPersistString);

            return item;
        }

        /// <summary>
        /// Changes the theme used on the dock panel host
        /// </summary>
        /// <returns>
        /// False if the theme wasn't changed, either because it wasn't valid,
        /// it was the same theme or an exception occurred during a theme change
        /// </returns>
        private bool ChangeDockPanelTheme()
        {
            // Maps the theme setting to one of the three designer theme objects. Any other value
            // returns false, leaving the current theme unchanged.
            ThemeBase newTheme;
            switch (gsThemeWindow.Theme)
            {
                case GameSettingsThemeWindow.Themes.Light:
                    newTheme = vS2015LightTheme1;
                    break;

                case GameSettingsThemeWindow.Themes.Dark:
                    newTheme = vS2015DarkTheme1;
                    break;

                case GameSettingsThemeWindow.Themes.Blue:
                    newTheme = vS2015BlueTheme1;
                    break;

                default:
                    return false;
            }

            // Returns false when the theme is already active, so the caller does not apply it to
            // the strips again.
            if (newTheme == dpMain.Theme)
                return false;

            // The theme can only be changed with no content docked, so the live layout is saved to
            // a temporary file, every panel is detached, the theme is set, and the same layout is
            // loaded back under the new theme.
            try
            {
                //Save the current layout and close all contents
                var tempLayout = Path.GetTempFileName();
                dpMain.SaveAsXml(tempLayout, Encoding.UTF8);

                CloseAllContents();

                /* Change the theme, this doesn't work if there are active
                 * dock panel windows
                 */
                dpMain.Theme = newTheme;

                dpMain.LoadFromXml(tempLayout, DeserializeContent);

                File.Delete(tempLayout);
            }
            catch
            {
                // Any exception during the save, theme change or reload reports false, and the
                // caller then leaves the strips' theme alone.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Applies the current DockPanel theme to a collection of controls
        /// </summary>
        private void ApplyDockPanelTheme()
        {
            // MainMenuStrip is the designer's mainMenuStrip. All five strips are restyled on each
            // call, so this is called after every successful theme change as well as at startup.
            dpMain.Theme.ApplyToEx(MainMenuStrip);
            dpMain.Theme.ApplyToEx(toolStripMain);
            dpMain.Theme.ApplyToEx(statusStrip1);
            dpMain.Theme.ApplyToEx(toolStripQuickKeys);
            dpMain.Theme.ApplyToEx(cmsQuickKey);
        }

        #endregion

        #region "Settings and Pages"

        /// <summary>
        /// Each page is requested by a fixed key from the global settings manager, subscribed to
        /// the shared handler, and fired right away so the stored value is applied during
        /// construction.
        /// </summary>
        private void SetupSettings()
        {
            gsGeneral = settingsManager.RequestSettingsPage<GameSettingsGeneral>("general", null, null);
            gsGeneral.SettingChanged += GsInterface_SettingChanged;
            gsGeneral.ManuallyTriggerSettingChanged();

            gsMainDisplay = settingsManager.RequestSettingsPage<GameSettingsMainDisplay>("maindisplay", null, null);
            gsMainDisplay.SettingChanged += GsInterface_SettingChanged;
            gsMainDisplay.ManuallyTriggerSettingChanged();

            gsAutoCommands = settingsManager.RequestSettingsPage<GameSettingsAutoCommands>("autocommands", null, null);
            gsAutoCommands.SettingChanged += GsInterface_SettingChanged;
            gsAutoCommands.ManuallyTriggerSettingChanged();

            gsServer = settingsManager.RequestSettingsPage<GameSettingsServer>("server", null, null);
            gsServer.SettingChanged += GsInterface_SettingChanged;
            gsServer.ManuallyTriggerSettingChanged();

            gsServerProtocol = settingsManager.RequestSettingsPage<GameSettingsServerProtocol>("serverprotocol", null, null);
            gsServerProtocol.SettingChanged += GsInterface_SettingChanged;
            gsServerProtocol.ManuallyTriggerSettingChanged();
            
            // The advanced panel config is only read, by the panel filter in FormMain_Load, so no
            // change handler is attached.
            gsAdvancedGamePanelConfig = settingsManager.RequestSettingsPage<GameSettingsAdvancedGamePanelConfig>("advancedgamepanelconfig", null, null);

            // These two pages are requested so the settings manager holds them. The returned
            // objects are not kept in this class.
            settingsManager.RequestSettingsPage<Crossfire.GameDialog.GameSettingsCreatePlayer>("createplayer", null, null);

            settingsManager.RequestSettingsPage<Crossfire.GameDialog.GameSettingsMetaServers>("metaservers", null, null);
        }

        /// <summary>
        /// The theme pages come from the separate theme manager, so they save to the theme file and
        /// can be exported and imported apart from the other settings.
        /// </summary>
        private void SetupThemeSettings()
        {
            gsThemeWindow = themeManager.RequestSettingsPage<GameSettingsThemeWindow>("themewindow", null, null);
            gsThemeWindow.SettingChanged += GsInterface_SettingChanged;
            // Firing the theme page here can reach the Theme case of the handler before the
            // constructor's own theme switch runs. The constructor then sets dpMain.Theme from the
            // same setting.
            gsThemeWindow.ManuallyTriggerSettingChanged();

            gsThemeServerFonts = themeManager.RequestSettingsPage<GameSettingsThemeServerFonts>("themeserverfonts", null, null);
            gsThemeServerFonts.SettingChanged += GsInterface_SettingChanged;
            gsThemeServerFonts.ManuallyTriggerSettingChanged();
        }

        /// <summary>
        /// Finds the changed page by comparing the sender with the cached page fields, then
        /// switches on the setting name. Names not listed for a page are ignored.
        /// </summary>
        private void GsInterface_SettingChanged(object sender, SettingChangedEventArgs e)
        {
            if (sender == gsThemeWindow)
            {
                switch (e.SettingName)
                {
                    case nameof(GameSettingsThemeWindow.BackgroundColour):
                        this.BackColor = gsThemeWindow.BackgroundColour;
                        break;

                    case nameof(GameSettingsThemeWindow.ForegroundColour):
                        this.ForeColor = gsThemeWindow.ForegroundColour;
                        break;

                    case nameof(GameSettingsThemeWindow.Font):
                        this.Font = gsThemeWindow.Font;
                        break;

                    case nameof(GameSettingsThemeWindow.Theme):
                        // The strips are restyled only when the dock panel theme actually changed.
                        // A same or unknown theme, or a failed change, leaves them as they are.
                        if (ChangeDockPanelTheme())
                            ApplyDockPanelTheme();
                        break;
                }
            }

            if (sender == gsThemeServerFonts)
            {
                switch (e.SettingName)
                {
                    // These assign the font settings to TextFormat's static properties.
                    case nameof(GameSettingsThemeServerFonts.FixedFont):
                        TextFormat.FontFixed = gsThemeServerFonts.FixedFont;
                        break;

                    case nameof(GameSettingsThemeServerFonts.ArcaneFont):
                        TextFormat.FontArcane = gsThemeServerFonts.ArcaneFont;
                        break;

                    case nameof(GameSettingsThemeServerFonts.HandwritingFont):
                        TextFormat.FontHandwriting = gsThemeServerFonts.HandwritingFont;
                        break;

                    case nameof(GameSettingsThemeServerFonts.StrangeFont):
                        TextFormat.FontStrange = gsThemeServerFonts.StrangeFont;
                        break;
                }
            }

            if (sender == gsMainDisplay)
            {
                switch (e.SettingName)
                {
                    case nameof(gsMainDisplay.ShowStatusToolBar):
                        statusStrip1.Visible = gsMainDisplay.ShowStatusToolBar;
                        break;

                    case nameof(gsMainDisplay.ShowPanelToolBar):
                        toolStripMain.Visible = gsMainDisplay.ShowPanelToolBar;
                        break;

                    case nameof(gsMainDisplay.PanelToolBarLocation):
                        // The location setting is cast straight to DockStyle, so its numeric
                        // values must match DockStyle's for the toolbar to dock where intended.
                        toolStripMain.Dock = (DockStyle)gsMainDisplay.PanelToolBarLocation;
                        break;

                    case nameof(gsMainDisplay.ShowQuickKeysToolBar):
                        toolStripQuickKeys.Visible = gsMainDisplay.ShowQuickKeysToolBar;
                        break;

                    // Changing a portion setting applies to the live dock panel at once, not just
                    // to the next built-in layout.
                    case nameof(gsMainDisplay.DockTopPortion):
                        dpMain.DockTopPortion = gsMainDisplay.DockTopPortion;
                        break;

                    case nameof(gsMainDisplay.DockLeftPortion):
                        dpMain.DockLeftPortion = gsMainDisplay.DockLeftPortion;
                        break;

                    case nameof(gsMainDisplay.DockRightPortion):
                        dpMain.DockRightPortion = gsMainDisplay.DockRightPortion;
                        break;

                    case nameof(gsMainDisplay.DockBottomPortion):
                        dpMain.DockBottomPortion = gsMainDisplay.DockBottomPortion;
                        break;
                }
            }

            if (sender == gsGeneral)
            {
                switch (e.SettingName)
                {
                    case nameof(gsGeneral.EchoToolbarCommands):
                        // Passes the echo flag to gameInstance as DisplayCommands.
                        gameInstance.DisplayCommands = gsGeneral.EchoToolbarCommands;
                        break;
                }
            }

            if (sender == gsServer)
            {
                switch (e.SettingName)
                {
                    // Server page values are copied to gameInstance as they change.
                    case nameof(gsServer.Darkness):
                        gameInstance.Darkness = gsServer.Darkness;
                        break;

                    case nameof(gsServer.FaceSet):
                        gameInstance.FaceSet = gsServer.FaceSet;
                        break;

                    case nameof(gsServer.Audio):
                        gameInstance.Audio = gsServer.Audio;
                        break;

                    case nameof(gsServer.NumLookObjects):
                        gameInstance.NumLookObjects = gsServer.NumLookObjects;
                        break;

                    case nameof(gsServer.MapSize):
                        gameInstance.MapSize = gsServer.MapSize;
                        break;

                    case nameof(gsServer.MapSizeMode):
                        gameInstance.MapSizeMode = gsServer.MapSizeMode;
                        break;
                }
            }

            if (sender == gsServerProtocol)
            {
                switch (e.SettingName)
                {
                    // Protocol page values, including the protocol version overrides, are copied
                    // onto gameInstance.
                    case nameof(gsServerProtocol.LoginMethod):
                        gameInstance.LoginMethod = gsServerProtocol.LoginMethod;
                        break;

                    case nameof(gsServerProtocol.ClientProtocolVersion):
                        gameInstance.OverriddenClientProtocolVersion = gsServerProtocol.ClientProtocolVersion;
                        break;

                    case nameof(gsServerProtocol.ServerProtocolVersion):
                        gameInstance.OverriddenServerProtocolVersion = gsServerProtocol.ServerProtocolVersion;
                        break;

                    case nameof(gsServerProtocol.ClientVersionString):
                        gameInstance.ClientVersionString = gsServerProtocol.ClientVersionString;
                        break;

                    case nameof(gsServerProtocol.DisconnectOnProtocolMismatch):
                        gameInstance.DisconnectOnProtocolMismatch = gsServerProtocol.DisconnectOnProtocolMismatch;
                        break;

                    case nameof(gsServerProtocol.ExtendedStats):
                        gameInstance.ExtendedStats = gsServerProtocol.ExtendedStats;
                        break;

                    case nameof(gsServerProtocol.SpellMon):
                        gameInstance.SpellMon = gsServerProtocol.SpellMon;
                        break;

                    case nameof(gsServerProtocol.NotificationLevel):
                        gameInstance.NotificationLevel = gsServerProtocol.NotificationLevel;
                        break;
                }
            }
        }

        #endregion

        #region "ToolStrip Menu and Toolbar Commands"

        #region "FormMain Main Menu"
        /// <summary>
        /// Shared click handler for menu and toolbar items built from game data. It runs the item's
        /// Tag only when the Tag is a GameCommand, and ignores anything else.
        /// </summary>
        protected void ExecuteGameCommand_Click(object sender, EventArgs e)
        {
            if (!(sender is ToolStripItem item))
                return;

            if (!(item.Tag is CrossfireData.GameCommand command))
                return;

            gameInstance.ExecuteGameCommand(command, this);
        }

        private void lockDockingToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            // A checked lock stops the user from re-docking panels. The designer's CheckOnClick
            // flips the state, and the setting binding sets its starting value.
            dpMain.AllowEndUserDocking = !lockDockingToolStripMenuItem.Checked;
        }

        #endregion

        #region "Settings Menu"
        /// <summary>
        /// Opens the non-modal settings window for the given manager, titled with the program name
        /// and the manager description.
        /// </summary>
        private void ShowSettingsPages(SettingsManager settingsManager)
        {
            if (settingsManager == null)
                return;

            var frm = new GamePanelSettings { SettingsDisplay = settingsManager.SettingsDisplay };
            frm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            frm.Text = Program.Name + " " + settingsManager.Description;
            frm.StartPosition = FormStartPosition.CenterParent;
            frm.StartPosition = FormStartPosition.Manual;
            // Centres the window over the main form by hand in screen coordinates. For example, a
            // 1008-pixel-wide form at X = 100 and a 400-pixel-wide window give (1008 − 400) / 2 +
            // 100 = 404.
            frm.Location = new Point((Width - frm.Width) / 2 + Location.X, (Height - frm.Height) / 2 + Location.Y);
            frm.Show(this);
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowSettingsPages(settingsManager);
        }

        private void themeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowSettingsPages(themeManager);
        }

        /// <summary>
        /// Player settings exist only while a character is active, so without one a warning is
        /// shown instead of an empty window.
        /// </summary>
        private void playerSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (playerSettingsManager == null)
            {
                MessageBox.Show(this, "No active character to show settings for",
                    Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            ShowSettingsPages(playerSettingsManager);
        }

        /// <summary>
        /// The extension becomes part of the file filter. For example, "theme" gives files matching
        /// "*.cfx-theme", which keeps settings, player settings and theme exports apart in the
        /// dialog.
        /// </summary>
        private void ExportSettings(SettingsManager settingsManager, string extension)
        {
            using (var sfd = new SaveFileDialog() { Title = $"Select a {settingsManager.Description} file", Filter = $"{Program.Name} {settingsManager.Description}|*.cfx-{extension}" })
            {
                if (sfd.ShowDialog() == DialogResult.Cancel)
                    return;

                // The manager writes the file itself. A false return is reported as an error box,
                // and success gets an information box.
                if (!settingsManager.ExportSettings(sfd.FileName))
                {
                    MessageBox.Show(this, $"Failed to export {settingsManager.Description} to file",
                        Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                MessageBox.Show(this, $"Exported {settingsManager.Description} to file",
                    Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void exportSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExportSettings(settingsManager, "settings");
        }

        private void exportPlayerSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (playerSettingsManager == null)
            {
                MessageBox.Show(this, "No active character to export settings from",
                    Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            ExportSettings(playerSettingsManager, "playersettings");
        }

        private void exportThemeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExportSettings(themeManager, "theme");
        }

        /// <summary>
        /// Returns true only when a file was chosen and imported successfully. Cancel and failure
        /// both return false; the menu handlers below do not use the result.
        /// </summary>
        private bool ImportSettings(SettingsManager settingsManager, string extension)
        {
            using (var ofd = new OpenFileDialog() { Title = $"Select a {settingsManager.Description} file", Filter = $"{Program.Name} {settingsManager.Description}|*.cfx-{extension}" })
            {
                if (ofd.ShowDialog() == DialogResult.Cancel)
                    return false;

                if (!settingsManager.ImportSettings(ofd.FileName))
                {
                    MessageBox.Show(this, $"Failed to import {settingsManager.Description} from file",
                        Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                MessageBox.Show(this, $"Imported {settingsManager.Description} from file",
                    Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);

                return true;
            }
        }

        private void importSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImportSettings(settingsManager, "settings");
        }

        private void importPlayerSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (playerSettingsManager == null)
            {
                MessageBox.Show(this, "No active character to import settings to",
                    Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            ImportSettings(playerSettingsManager, "playersettings");
        }

        private void importThemeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImportSettings(themeManager, "theme");
        }
        #endregion

        #region "Help Menu"

        private void crossfireWebsiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Process.Start with a web address opens it with the system's default handler.
            Process.Start("http://crossfire.real-time.com/");
        }

        private void crossfireWikiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("http://wiki.cross-fire.org/");
        }

        private void playersHandbookToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("http://crossfire.real-time.com/guides/handbook/index.html");
        }

        private void crossfireAtlasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("http://www.crossfireatlas.net/");
        }

        /// <summary>
        /// Builds the about text and shows it in the formatted message box. FormMain_Shown also
        /// calls this at startup when DisplayAboutBox is set.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string msg = "WARNING! The " + Program.Name + " is NOT SUPPORTED by the official Crossfire developers!\r\n\r\n" +
                "Support requests, bug reports, general questions and comments should be directed only to @ExampleMaintainer on the Crossfire Discord / IRC or the " + Program.Name + " issue tracker.\r\n\r\n" +
                "Official clients can be found at:\r\nhttp://crossfire.real-time.com/clients/index.html\r\n\r\n" +
                "More information about Crossfire:\r\nhttp://crossfire.real-time.com\r\nhttps://sourceforge.net/projects/crossfire/\r\n\r\n" +
                "Contact:\r\nDiscord https://discord.gg/CCQqbqu\r\nIRC https://crossfire.real-time.com/irc/index.html\r\n\r\n" +
                "Latest " + Program.Name + " Release:\r\nhttps://dockclient.example/releases\r\n\r\n" +
                "Issue Tracker:\r\nhttps://dockclient.example/issues\r\n\r\n" +
                "Build Information:\r\nv0.8.8-0-g72c2ca4\r\n2024-07-26  12:06 PM";
            FormFormattedMessageBox.Show(this, msg, Program.Name);
        }

        #endregion

        #endregion

        #region "GameInstance events and handlers"

        /// <summary>
        /// Errors are not shown while the server chooser is open. At other times they are shown in
        /// a message box run through UIThread.
        /// </summary>
        private void Connection_OnError(object sender, ConnectionErrorEventArgs e)
        {
            if (gdChooseServer != null)
                return;

            this.UIThread(() => MessageBox.Show(this, e.ErrorMessage, Program.Name,
                MessageBoxButtons.OK, MessageBoxIcon.Error));
        }

        private void Connection_OnStatusChanged(object sender, ConnectionStatusEventArgs e)
        {
            // The label shows the status and host, for example "Connected: <host>".
            statusStrip1.UIThread(() => slblConnection.Text = $@"{e.Status}: {gameInstance.Connection.Host}");
            // After a disconnect the window goes back to its logged-out state. If a player was
            // active, the logout branch of ServerToClient_Player runs with an empty
            // PlayerEventArgs, whose tag is taken as 0. Then the default or built-in layout is
            // restored without force, and the server chooser opens again.
            if (e.Status == ConnectionStatuses.Disconnected)
            {
                this.UIThread(() =>
                {
                    if (!string.IsNullOrEmpty(_PlayerName))
                        ServerToClient_Player(this, new CrossfireCore.ServerInterface.MessageHandler.PlayerEventArgs());

                    if (!LoadPanelLayout(LayoutLocations.Default, false))
                        SetBuiltInLayout(false);

                    ConnectToServer();
                });
            }
        }

        private void GameInstance_OnLogin(object sender, LoginEventArgs e)
        {
            // A login method of zero or less means there is no account login, so the dialog is not
            // shown.
            if (e.LoginMethod <= 0)
                return;

            this.UIThread(() => LoginToAccount());
        }

        /// <summary>
        /// Decides which game messages also appear in the status strip. Admin messages except
        /// rules, news and high scores pass, as do command Debug and Error messages and every
        /// communication and client message. All other types return at the default case.
        /// </summary>
        private void MessageManager_Message(object sender, MessageInfo e)
        {
            //filter out some unneeded messages
            switch (e.MessageType)
            {
                default:
                    return;

                case MsgTypes.Admin:
                    switch ((MsgSubTypeAdmin)e.SubType)
                    {
                        case MsgSubTypeAdmin.Rules:
                        case MsgSubTypeAdmin.News:
                        case MsgSubTypeAdmin.HiScore:
                            return;
                    }
                    break;

                case MsgTypes.Command:
                    switch ((MsgSubTypeCommand)e.SubType)
                    {
                        case MsgSubTypeCommand.Debug:
                        case MsgSubTypeCommand.Error:
                            break;

                        default:
                            return;
                    }
                    break;

                case MsgTypes.Communication:
                case MsgTypes.Client:
                    break;
            }

            if (!string.IsNullOrWhiteSpace(e.Message))
            {
                statusStrip1.UIThread(() =>
                {
                    // Line breaks become spaces so the label stays on one line. For example,
                    // "a\r\nb" shows as "a  b".
                    slblMessages.Text = e.Message.Replace('\r', ' ').Replace('\n', ' ');
                });
            }
        }

        private void PlayerManager_DataChanged(object sender, CrossfireCore.Managers.DataUpdatedEventArgs<Player> e)
        {
            // Only updates that change StatFlags refresh the label, which shows the flag
            // descriptions joined with ", ".
            if ((e.Modification == CrossfireCore.Managers.DataModificationTypes.Update) &&
                (e.WasUpdated(nameof(Player.StatFlags))))
            {
                statusStrip1.UIThread(() => slblRunFire.Text = e.Data.StatFlags.GetDescriptions(", "));
            }
        }

        #region "Commands"

        private void ServerToClient_NewMap(object sender, EventArgs e)
        {
            // Sends the user's new-map auto command each time the server reports a new map.
            gameInstance.UserCommandManager.SendUserCommand(gsAutoCommands.OnNewMap);
        }

        private void ServerToClient_Sound(object sender, CrossfireCore.ServerInterface.MessageHandler.SoundEventArgs e)
        {
        }

        private void ServerToClient_Music(object sender, CrossfireCore.ServerInterface.MessageHandler.MusicEventArgs e)
        {
        }

        private void UserCommandManager_OnUserCommand(object sender, UserCommandEventArgs e)
        {
            // When the general setting forbids it, an "apply" issued while a container is open is
            // cancelled and a client message explains why.
            if (e.Command == "apply")
            {
                if ((gsGeneral.ApplyItemsInOpenContainer == false)
                    && (gameInstance.ItemManager.HasOpenContainer))
                {
                    gameInstance.MessageManager.AddClientMessage("Cannot apply with open container");
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Handles every registered local command by comparing the command name. Each branch
        /// returns after handling, so at most one branch runs.
        /// </summary>
        private void LocalCommandHandler(string Command, string CommandParameters)
        {
            //list all local commands
            if (Command == LocalCommands.ListCommands)
            {
                // "localcommands help" lists each name with its description, and "localcommands"
                // alone lists only the names on one comma-separated line.
                if (CommandParameters == "help")
                {
                    foreach (var kvp in gameInstance.UserCommandManager.LocalCommandDescriptions)
                        gameInstance.MessageManager.AddClientMessage($"{kvp.Key} - {kvp.Value}");
                }
                else
                {
                    string names = string.Join(", ", gameInstance.UserCommandManager.LocalCommands);
                    gameInstance.MessageManager.AddClientMessage(names);
                }
                return;
            }

            //list all panel names we know about. they can be used to show() them
            if (Command == LocalCommands.ListPanels)
            {
                // Panel names are listed in order, one message per name.
                foreach (GamePanelBase gp in _GamePanels.OrderBy(x => x.Name))
                    gameInstance.MessageManager.AddClientMessage($"{gp.Name}");

                return;
            }

            //load the default layout if the user wants to
            if (Command == LocalCommands.LoadDefaultLayout)
            {
                // Loading the default is forced. If there is no default file or it fails to load,
                // the built-in layout is forced instead.
                if (LoadPanelLayout(LayoutLocations.Default, true))
                    return;

                SetBuiltInLayout(true);
                return;
            }

            //load the character layout they may have if they want to
            if (Command == LocalCommands.LoadCharacterLayout)
            {
                // There is no fallback here: if the character has no layout, the current layout
                // stays as it is.
                LoadPanelLayout(LayoutLocations.Character, true);
                return;
            }

            //allow them load a layout from anywhere on the local file system
            if (Command == LocalCommands.LoadLayoutFile)
            {
                // Everything after the command is used as the file path and loaded as an External
                // layout. With no parameters, a usage line is printed.
                if (!string.IsNullOrWhiteSpace(CommandParameters))
                    LoadPanelLayout(LayoutLocations.External, true, CommandParameters);
                else
                    gameInstance.MessageManager.AddClientMessage($"Usage: {Command} <filename>");
                return;
            }

            if (Command == LocalCommands.EchoMessage)
            {
                // Blank text is ignored, so an empty echo adds nothing.
                if (!string.IsNullOrWhiteSpace(CommandParameters))
                    gameInstance.MessageManager.AddClientMessage(CommandParameters);
                
                return;
            }
        }

        #endregion

        /// <summary>
        /// Handles player selection and logout. A tag of 0 means no player: the name and label are
        /// cleared, the default or built-in layout is restored without force, and player settings
        /// are removed from QuickKey, every plugin and every panel. Any other tag switches
        /// everything over to that character.
        /// </summary>
        private void ServerToClient_Player(object sender, CrossfireCore.ServerInterface.MessageHandler.PlayerEventArgs e)
        {
            if (e.tag == 0)
            {
                _PlayerName = string.Empty;
                statusStrip1.UIThread(() => slblPlayer.Text = "<Unknown Character>");
                this.UIThread(() =>
                {
                    if (!LoadPanelLayout(LayoutLocations.Default, false))
                        SetBuiltInLayout(false);
                });

                // Plugins and panels are cleared along with the form's own reference, so nothing
                // keeps a manager for the character that logged out.
                QuickKey.playerSettingsManager = null;
                foreach (var gamePlugin in _GamePlugins)
                    gamePlugin.playerSettingsManager = null;

                foreach (var gamePanel in _GamePanels)
                    gamePanel.playerSettingsManager = null;

                playerSettingsManager = null;
            }
            else
            {
                _PlayerName = e.PlayerName;
                statusStrip1.UIThread(() => slblPlayer.Text = e.PlayerName);
                this.UIThread(() =>
                {
                    //If the character had a default layout saved, we use it.
                    //Otherwise, use the Default layout, if it exists
                    //If all else fails, use the built-in layout
                    //Note that forceLoad is false here, which ensure that it
                    //  doesn't get reloaded.
                    if (!LoadPanelLayout(LayoutLocations.Character, false))
                    {
                        // If no character layout is found, the default is tried, then the built-in
                        // layout. All use forceReload false, so an arrangement already in place is
                        // kept.
                        if (!LoadPanelLayout(LayoutLocations.Default, false))
                            SetBuiltInLayout(false);
                    }
                });

                // A new settings manager is made for the character's settings file and handed to
                // QuickKey, every plugin and every panel before the change event is fired, so all
                // of them receive the character's values.
                var playerSettingsFile = gameInstance.GetUserDataFileName(UserData.Scopes.Character, "settings");
                if (!string.IsNullOrEmpty(playerSettingsFile))
                {
                    playerSettingsManager = new SettingsManager(playerSettingsFile, "Player Settings");

                    QuickKey.playerSettingsManager = playerSettingsManager;

                    foreach (var gamePlugin in _GamePlugins)
                        gamePlugin.playerSettingsManager = playerSettingsManager;

                    foreach (var gamePanel in _GamePanels)
                        gamePanel.playerSettingsManager = playerSettingsManager;

                    playerSettingsManager.ManuallyTriggerSettingChanged();
                }

                // Sends the user's choose-player auto command after the character is set.
                gameInstance.UserCommandManager.SendUserCommand(gsAutoCommands.OnChoosePlayer);
            }
        }

        /// <summary>
        /// Failures are not shown while the account login or player dialog is open. At other times
        /// the protocol command and failure text are shown together.
        /// </summary>
        private void ServerToClient_Failure(object sender, CrossfireCore.ServerInterface.MessageHandler.FailureEventArgs e)
        {
            if ((gdAccountLogin != null) || (gdChoosePlayer != null))
                return;

            string msg = $"Failure: {e.ProtocolCommand} {e.FailureString}";

            this.UIThread(() => MessageBox.Show(this, msg, Program.Name,
                MessageBoxButtons.OK, MessageBoxIcon.Error));
        }
        #endregion

        #region "Server conenction and login dialog"
        /// <summary>
        /// Non-null while the server chooser is open. It stops a second chooser from opening and
        /// stops connection errors from being shown.
        /// </summary>
        private GameDialogChooseServer gdChooseServer = null;

        /// <summary>
        /// Opens the server chooser only when none is open and the connection is fully
        /// disconnected. The form shown handler, the connect menu and each disconnect all call
        /// this.
        /// </summary>
        private void ConnectToServer()
        {
            if (gdChooseServer != null)
                return;

            if (gameInstance.Connection.ConnectionStatus != ConnectionStatuses.Disconnected)
                return;

            gdChooseServer = new GameDialogChooseServer() { gameInstance = gameInstance, settingsManager = settingsManager, themeManager = themeManager };
            gdChooseServer.ShowDialog(this, rc =>
            {
                // OK and Abort leave the client running and clear the dialog field. Any other
                // result, such as closing the chooser, disconnects and closes the main window.
                switch (rc)
                {
                    case DialogResult.OK:
                    case DialogResult.Abort:
                        break;

                    default:
                        gameInstance.Connection.Disconnect();
                        Close();
                        return;
                }

                gdChooseServer = null;
            });
        }

        /// <summary>
        /// Shows a server query on the UI thread and sends back the reply.
        /// </summary>
        private void ServerToClient_Query(object sender, CrossfireCore.ServerInterface.MessageHandler.QueryEventArgs e)
        {
            this.UIThread(() =>
            {
                // The YesNo case checks that every YesNo flag bit is set, and replies "y" or "n".
                if ((e.Flags & (int)CrossfireCore.ServerInterface.MessageHandler.QueryEventArgs.QueryFlags.YesNo) == (int)CrossfireCore.ServerInterface.MessageHandler.QueryEventArgs.QueryFlags.YesNo)
                {
                    DialogResult rc = MessageBox.Show(this, e.QueryText,
                        Program.Name, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    gameInstance.ClientToServer.SendReply(((rc == DialogResult.Yes) ? "y" : "n"));
                }
                else
                {
                    int maxChars = 0;
                    bool hideInput = false;
                    // SingleChar limits the input to one character, and HideInput masks what is
                    // typed.
                    if ((e.Flags & (int)CrossfireCore.ServerInterface.MessageHandler.QueryEventArgs.QueryFlags.SingleChar) != 0)
                        maxChars = 1;

                    if ((e.Flags & (int)CrossfireCore.ServerInterface.MessageHandler.QueryEventArgs.QueryFlags.HideInput) != 0)
                        hideInput = true;

                    string reply = FormQuery.Query(this, e.QueryText, maxChars, hideInput, out bool disconnect);

                    // If the user chose to disconnect from the query dialog, the connection is
                    // dropped and nothing is sent.
                    if (disconnect)
                    {
                        gameInstance.Connection.Disconnect();
                        return;
                    }

                    // An empty or whitespace reply is not sent.
                    if (string.IsNullOrWhiteSpace(reply))
                        return;

                    gameInstance.ClientToServer.SendReply(reply);
                }
            });
        }

        /// <summary>
        /// Each field is non-null while its dialog is open. They stop a dialog from opening twice
        /// and stop failure messages while the user is in a dialog.
        /// </summary>
        GameDialogAccountLogin gdAccountLogin = null;
        GameDialogChoosePlayer gdChoosePlayer = null;

        /// <summary>
        /// Opens the character chooser for an account's player list. It runs only while connected,
        /// with no chooser already open, and only for the event whose PlayerNumber is 0; events for
        /// other numbers are ignored here.
        /// </summary>
        private void ServerToClient_AccountPlayer(object sender, CrossfireCore.ServerInterface.MessageHandler.AccountPlayerEventArgs e)
        {
            if (gdChoosePlayer != null)
                return;

            if (gameInstance.Connection.ConnectionStatus != ConnectionStatuses.Connected)
                return;

            if (e.PlayerNumber != 0)
                return;

            gdChoosePlayer = new GameDialogChoosePlayer
            {
                gameInstance = gameInstance,
                settingsManager = settingsManager,
                themeManager = themeManager
            };

            this.UIThread(() =>
            {
                gdChoosePlayer.ShowDialog(this, rc =>
                {
                    // Abort disconnects and closes the main window. Any result other than OK or
                    // Abort disconnects, which then brings the server chooser back through the
                    // status handler.
                    switch (rc)
                    {
                        case DialogResult.Abort:
                            gameInstance.Connection.Disconnect();
                            Close();
                            return;

                        case DialogResult.OK:
                            //do nothing, dialog is gone
                            break;

                        default:
                            gameInstance.Connection.Disconnect();
                            break;
                    }
                    gdChoosePlayer = null;
                });
            });
        }

        /// <summary>
        /// Shows the account login dialog
        /// </summary>
        private void LoginToAccount()
        {
            // Opens the account login dialog only while connected and when no login dialog is
            // already open.
            if (gdAccountLogin != null)
                return;

            if (gameInstance.Connection.ConnectionStatus != ConnectionStatuses.Connected)
                return;

            gdAccountLogin = new GameDialogAccountLogin()
            {
                gameInstance = gameInstance,
                settingsManager = settingsManager,
                themeManager = themeManager
            };

            gdAccountLogin.ShowDialog(this, rc =>
            {
                // The results work the same way as in the character chooser. Abort quits the
                // client, OK keeps the session, and anything else disconnects.
                switch (rc)
                {
                    case DialogResult.Abort:
                        gameInstance.Connection.Disconnect();
                        Close();
                        return;

                    case DialogResult.OK:
                        //do nothing, dialog is gone
                        break;

                    default:
                        gameInstance.Connection.Disconnect();
                        break;
                }

                gdAccountLogin = null;
            });
        }
        #endregion

        #region "Connection menu item handlers"
        private void connectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Connecting is only offered when fully disconnected. Any other status shows a warning
            // with the current host.
            if (gameInstance.Connection.ConnectionStatus == ConnectionStatuses.Disconnected)
            {
                ConnectToServer();
            }
            else
                MessageBox.Show(this, $"Already connected to {gameInstance.Connection.Host}",
                    Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void disconnectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Any status other than Disconnected is dropped. The status handler then resets the
            // window and reopens the server chooser.
            if (gameInstance.Connection.ConnectionStatus != ConnectionStatuses.Disconnected)
            {
                gameInstance.Connection.Disconnect();
            }
            else
                MessageBox.Show(this, $"Not connected",
                    Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        #endregion

        #region "Layout Menu Item handlers"

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void saveLayoutToCharacterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // An empty filename tells SavePanelLayout to use the character's known layout path.
            if (!SavePanelLayout(LayoutLocations.Character, string.Empty))
            {
                MessageBox.Show(this, "Failed to save current panel layout as the default layout for the character.",
                    Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            MessageBox.Show(this, "Saved current panel layout as the default layout for the character.",
                Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void saveLayoutAsDefaultToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!SavePanelLayout(LayoutLocations.Default, string.Empty))
            {
                MessageBox.Show(this, "Failed to save current panel layout as the global default layout.",
                    Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            MessageBox.Show(this, "Saved current panel layout as the global default layout.",
                Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void reloadCharacterLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Forced, so the character file is read again even if it is already the current
            // layout. There is no fallback when it is missing; an error box is shown.
            if (!LoadPanelLayout(LayoutLocations.Character, true))
            {
                MessageBox.Show(this, "Failed to reload panel layout saved to character.",
                    Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void reloadDefaultLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Forced reload of the global default. When none exists, the built-in layout is forced
            // with no message.
            if (!LoadPanelLayout(LayoutLocations.Default, true))
                SetBuiltInLayout(true);
        }

        private void resetCharacterLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ResetPanelLayout(LayoutLocations.Character);
        }

        private void resetDefaultLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ResetPanelLayout(LayoutLocations.Default);
        }

        private void exportLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Any chosen path is saved as an External layout and becomes the current layout.
            using (var sfd = new SaveFileDialog() { Title = "Select a Panel Layout", Filter = $"Panel Layout Files|*.cfx-layout" })
            {
                if (sfd.ShowDialog() == DialogResult.Cancel)
                    return;

                if (!SavePanelLayout(LayoutLocations.External, sfd.FileName))
                {
                    MessageBox.Show(this, "Failed to save current panel layout to file",
                        Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                MessageBox.Show(this, "Saved current panel layout to file",
                    Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void importLayoutFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog requires an existing file. A file that fails to load leaves the previous
            // layout in place.
            using (var ofd = new OpenFileDialog() { Title = "Select a Saved Panel Layout", CheckFileExists = true, Filter = $"Panel Layout Files|*.cfx-layout" })
            {
                if (ofd.ShowDialog() == DialogResult.Cancel)
                    return;

                if (!LoadPanelLayout(LayoutLocations.External, true, ofd.FileName))
                {
                    MessageBox.Show(this, "Failed to load panel layout from file",
                        Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
        }

        #endregion

        #region "GamePanel handling"

        /// <summary>
        /// Order of setup: the plugin is added to _GamePlugins and given the main window before
        /// SetupGamePlugin runs, while gameInstance and settingsManager are assigned only after.
        /// SetupGamePlugin therefore cannot use those two.
        /// </summary>
        private void InitGamePlugin(GamePluginBase gamePlugin)
        {
            _GamePlugins.Add(gamePlugin);
            gamePlugin.MainWindow = this;
            gamePlugin.SetupGamePlugin();
            gamePlugin.gameInstance = gameInstance;
            gamePlugin.settingsManager = settingsManager;
        }

        /// <summary>
        /// Like plugins, SetupGamePanel runs before the game instance and settings managers are
        /// assigned. Player settings arrive later through ServerToClient_Player.
        /// </summary>
        private void InitGamePanel(GamePanelBase gamePanel)
        {
            _GamePanels.Add(gamePanel);
            gamePanel.SetupGamePanel();
            gamePanel.gameInstance = gameInstance;
            gamePanel.settingsManager = settingsManager;
            gamePanel.themeManager = themeManager;
        }

        /// <summary>
        /// Places one panel the built-in way. It does nothing while the panel, the dock panel or
        /// the form is null or being disposed.
        /// </summary>
        private void LayoutGamePanel(GamePanelBase gamePanel)
        {
            //We're in transition, don't do anything
            if (gamePanel == null || gamePanel.IsDisposed || gamePanel.Disposing ||
                dpMain == null || dpMain.IsDisposed || dpMain.Disposing ||
                IsDisposed || Disposing)
                return;

            gamePanel.DockPanel = dpMain;

            // The first time, the panel's current size is recorded so later placements reuse it.
            if (gamePanel.SavedSize == Size.Empty)
                gamePanel.SavedSize = gamePanel.Size;

            var panelLocation = dpMain.PointToScreen(dpMain.Location);

            // Float bounds centre the saved size over the dock panel in screen coordinates. For
            // example, with a 1008 × 618 dock panel and a 400 × 600 saved size, the window starts
            // 304 pixels right of and 9 pixels below the converted location.
            var panelBounds = new Rectangle((dpMain.Width / 2) - (gamePanel.SavedSize.Width / 2) + panelLocation.X,
               (dpMain.Height / 2) - (gamePanel.SavedSize.Height / 2) + panelLocation.Y,
               gamePanel.SavedSize.Width, gamePanel.SavedSize.Height);

            //If the game panel needs manual layout, do that first
            if (!gamePanel.HandleManualLayout(_GamePanels))
            {
                // A panel that does its own layout, given the other panels, skips this. Otherwise,
                // a panel not marked Hidden is shown by its ShowHint: the library default for
                // Unknown, the centred bounds for Float, or the hinted dock state.
                switch (gamePanel.InitialState)
                {
                    default:
                        if (gamePanel.ShowHint == DockState.Unknown)
                            gamePanel.Show(dpMain);
                        else if (gamePanel.ShowHint == DockState.Float)
                            gamePanel.Show(dpMain, panelBounds);
                        else
                            gamePanel.Show(dpMain, gamePanel.ShowHint);
                        break;

                    // Hidden panels are hidden first and then placed by ShowHint with false
                    // passed. Show is called only on visible panels in SetBuiltInLayout.
                    case GamePanelBase.InitialStates.Hidden:
                        gamePanel.Hide();
                        if (gamePanel.ShowHint == DockState.Float)
                            gamePanel.FloatAt(dpMain, panelBounds, false);
                        else
                            gamePanel.DockTo(dpMain, gamePanel.ShowHint, false);
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// The server chooser opens only once the window is on screen, after the first layout from
        /// FormMain_Load. The about box and plugin and panel load errors follow.
        /// </summary>
        private void FormMain_Shown(object sender, EventArgs e)
        {
            ConnectToServer();

            if (gsMainDisplay.DisplayAboutBox)
                aboutToolStripMenuItem_Click(sender, EventArgs.Empty);

            //Show and list any exception that were generated while trying to 
            //  load the game plugins
            //  IE. reference to missing assemblies, etc.
            foreach (var exception in gamePluginLoader.PluginErrors)
            {
                // Each error gets its own message box. Composition part errors show the failing
                // element and the inner exception; any other error shows its full text.
                if (exception is System.ComponentModel.Composition.Primitives.ComposablePartException cpe)
                {
                    FormFormattedMessageBox.Show(this,
                        "Failed to load game plugin:\n\n" + cpe.Element?.ToString() + "\n\n" + cpe.InnerException.ToString(),
                        Program.Name);
                }
                else
                {
                    FormFormattedMessageBox.Show(this,
                        "Game Plugin Loader Error:\n\n" + exception.ToString(),
                        Program.Name);
                }
            }

            //Show and list any exception that were generated while trying to 
            //  load the game panels
            //  IE. reference to missing assemblies, etc.
            foreach (var exception in gamePanelLoader.PluginErrors)
            {
                if (exception is System.ComponentModel.Composition.Primitives.ComposablePartException cpe)
                {
                    FormFormattedMessageBox.Show(this,
                        "Failed to load game panel:\n\n" + cpe.Element?.ToString() + "\n\n" + cpe.InnerException.ToString(),
                        Program.Name);
                }
                else
                {
                    FormFormattedMessageBox.Show(this,
                        "Game Panel Loader Error:\n\n" + exception.ToString(),
                        Program.Name);
                }
            }
        }

        /// <summary>
        /// Quitting is only confirmed while Connected. Cancelling keeps the window open.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (gameInstance.Connection.ConnectionStatus == ConnectionStatuses.Connected)
            {
                string msg = "Connected to server - are you sure you wish to quit?";

                if (MessageBox.Show(this, msg, Program.Name,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                    e.Cancel = true;
            }
        }

        private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disconnects, then removes each plugin's settings, manager and game instance before
            // asking it to clean up.
            gameInstance.Connection.Disconnect();

            foreach (var gamePlugin in _GamePlugins)
            {
                gamePlugin.playerSettingsManager = null;
                gamePlugin.settingsManager = null;
                gamePlugin.gameInstance = null;
                gamePlugin.CleanupGamePlugin();
            }
        }

        /// <summary>
        /// Detaches every panel from dpMain so a layout can be loaded or rebuilt from nothing.
        /// Floating panels have their float state cleared and set again first. Float windows are
        /// then disposed from a snapshot list, because disposing changes the FloatWindows
        /// collection.
        /// </summary>
        private void CloseAllContents()
        {
            foreach (var gamePanel in _GamePanels)
            {
                //Workaround for DockPanelSuite 3.0.6
                //https://github.com/dockpanelsuite/dockpanelsuite/issues/151
                if (gamePanel.ShowHint == DockState.Float)
                {
                    //hide and show the panel to "dock back in" the floating window.
                    //Needed when LoadFromXml() is only called once during panel load.
                    gamePanel.ShowHint = DockState.Unknown;
                    gamePanel.IsFloat = false;
                    gamePanel.ShowHint = DockState.Float;
                }

                // Setting DockPanel to null removes the panel from the dock panel; LayoutGamePanel
                // or LoadFromXml attaches it again.
                gamePanel.DockHandler.DockPanel = null;
            }

            //close all floating windows
            foreach (var floatWindow in dpMain.FloatWindows.ToList())
                floatWindow.Dispose();
        }
    }
}
