using Common.Settings;
using Common.WinForms;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Crossfire.GameDialog
{
    /// <summary>
    /// Base class to derive all game dialogs from. We don't depend on docking as that's a custom
    /// client implementation; it is just an interface that provides docking.
    /// 
    /// Dialogs must derive from this because they need to get game notifications when desired;
    /// eg. A game state transitions to Connected, Sounds are enabled; they undo that automatically
    /// when Disconnected.
    /// </summary>
    public class GameDialogBase : ModalForm
    {
        #region Properties

        /// <summary>
        /// Set only through gameInstance, which keeps the status-changed subscription and the hook
        /// calls paired with whichever instance is held.
        /// </summary>
        private GameInstance _gameInstance;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // 0x00020000 is CS_DROPSHADOW. Class styles are read when the window handle is
                // created, so this has to go through CreateParams rather than be set afterwards.
                cp.ClassStyle |= 0x00020000; // add a drop shadow
                return cp;
            }
        }

        override protected void OnFormClosed(FormClosedEventArgs e)
        {
            // we need to remove references to `game` and handlers
            base.OnFormClosed(e);
            // Clearing through the property detaches Connection_OnStatusChanged and calls
            // UnhookGameInstance. Without this, the connection's event keeps the closed dialog
            // reachable and OnDisconnected can still run on it. It runs after base.OnFormClosed,
            // so FormClosed handlers still see the instance.
            this.gameInstance = null;
        }
        #endregion

        /// <summary>
        /// Hidden from the property grid and IntelliSense, so it is assigned in code.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public GameInstance gameInstance
        {
            get
            {
                return _gameInstance;
            }

            set
            {
                // Reassigning the same instance returns early. The handler is never subscribed
                // twice, and Hook is never called again without a matching Unhook.
                if (_gameInstance == value)
                {
                    return;
                }

                if (_gameInstance != null)
                {
                    // Unsubscribe and unhook while the field still holds the old instance, so
                    // overrides reading gameInstance see the instance being released.
                    _gameInstance.Connection.OnStatusChanged -= Connection_OnStatusChanged;
                    UnhookGameInstance(_gameInstance);
                }

                // Null is allowed and leaves the dialog with no game and no subscription.
                // HookGameInstance runs after the field is set, so overrides may read gameInstance
                // there.
                _gameInstance = value;

                if (_gameInstance != null)
                {
                    _gameInstance.Connection.OnStatusChanged += Connection_OnStatusChanged;
                    HookGameInstance(_gameInstance);
                }
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SettingsManager settingsManager
        {
            get
            {
                return _settingsManager;
            }

            set
            {
                if (_settingsManager == value)
                {
                    // No change, ignore
                    return;
                }

                if (_settingsManager != null)
                {
                    // Currently assigned to an active manager, unload it
                    UnloadSettings(_settingsManager);
                }

                // Unload runs before the field changes and Load runs after, so each override sees
                // the property holding the manager it is given. Assigning null only unloads.
                _settingsManager = value;

                if (_settingsManager != null)
                {
                    // Assigned to an active manager, load it
                    LoadSettings(_settingsManager);
                }
            }
        }
        SettingsManager _settingsManager = null;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SettingsManager themeManager
        {
            get
            {
                return _themeManager;
            }

            set
            {
                if (_themeManager == value)
                {
                    // No change, ignore
                    return;
                }

                if (_themeManager != null)
                {
                    // Currently assigned to an active manager, unload it
                    UnloadTheme(_themeManager);
                }

                // Same ordering as settingsManager: UnloadTheme sees the old manager, LoadTheme
                // sees the new one, and null only unloads.
                _themeManager = value;

                if (_themeManager != null)
                {
                    // Assigned to an active manager, load it
                    LoadTheme(_themeManager);
                }
            }
        }
        SettingsManager _themeManager = null;

        #region EventHandlers

        /// <summary>
        /// The game connection has changed state. If it just
        /// disconnected, notify the dialog. The dialog can then
        /// close itself if desired.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Connection_OnStatusChanged(object sender, CrossfireCore.ServerInterface.ConnectionStatusEventArgs e)
        {
            // Only Disconnected reaches the dialog; every other status change is ignored here.
            if (e.Status == CrossfireCore.ServerInterface.ConnectionStatuses.Disconnected)
            {
                OnDisconnected();
            }
        }
        #endregion // EventHandlers

        #region Overrides

        /// <summary>
        /// Called when a GameInstance is assigned
        /// </summary>
        protected virtual void HookGameInstance(GameInstance gameInstance) { }

        /// <summary>
        /// Called when a GameInstance is unassigned
        /// </summary>
        protected virtual void UnhookGameInstance(GameInstance gameInstance) { }

        /// <summary>
        /// Called when a settings manager is assigned
        /// </summary>
        protected virtual void LoadSettings(SettingsManager settingsManager) { }

        /// <summary>
        /// Called when a settings manager is unassigned
        /// </summary>
        protected virtual void UnloadSettings(SettingsManager settingsManager) { }

        /// <summary>
        /// Called when a theme manager is assigned
        /// </summary>
        protected virtual void LoadTheme(SettingsManager themeManager) { }

        /// <summary>
        /// Called when a theme manager is unassigned
        /// </summary>
        protected virtual void UnloadTheme(SettingsManager themeManager) { }

        /// <summary>
        /// Called when the game is disconnected
        /// </summary>
        protected virtual void OnDisconnected() { }

        #endregion

        #region Designer 

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GameDialogBase));
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new System.Drawing.Size(658, 498);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "GameDialogBase";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ResumeLayout(false);
        }

        #endregion

        #endregion
        
        /// <summary>
        /// Base class to derive all game dialogs from. We don't depend on docking as that's a custom
        /// client implementation; it is just an interface that provides docking.
        /// 
        /// Dialogs must derive from this because they need to get game notifications when desired;
        /// eg. A game state transitions to Connected, Sounds are enabled; they undo that automatically
        /// when Disconnected.
        /// </summary>
        public GameDialogBase()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.EnableMoveFormOnMouseDown();
        }

        /// <summary>
        /// Places a control of a dialog built in code; a width of 0 keeps its own.
        /// </summary>
        protected Control AddControl(Control control, int x, int y, int width)
        {
            control.Location = new Point(x, y);
            if (width > 0)
                control.Width = width;
            this.Controls.Add(control);
            return control;
        }
    }
}
