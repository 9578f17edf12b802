using Common.Settings;
using CrossfireCore.ServerInterface;
using static CrossfireCore.ServerInterface.MessageHandler;
using Crossfire;
using Crossfire.GamePanels;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TheBlackRoom.WinForms.Extensions;

namespace Crossfire.GamePlugins
{
    /// <summary>
    /// A Game Plugin can be used to modify the user interface of the 
    /// game client window.
    /// </summary>
    public abstract class GamePluginBase
    {
        /// <summary>
        /// Setup the game plugin, this is called after all the objects/properties have been setup
        /// </summary>
        public virtual void SetupGamePlugin() { }

        /// <summary>
        /// Cleanup the game plugin, this is called before the objects/properties are cleared
        /// </summary>
        public virtual void CleanupGamePlugin() { }

        /// <summary>
        /// Provides access to the main client window (for e.g. to display a MessageBox)
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Form MainWindow { get; set; }

        /// <summary>
        /// Provides access to the instance of the game client.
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
                // Assigning the same instance again is a no-op, so handlers are never subscribed
                // twice and no duplicate Adding event is raised.
                if (_gameInstance != value)
                {
                    // Unsubscribe from the old instance first so it cannot keep calling into this
                    // plugin after it is replaced.
                    if (_gameInstance != null)
                    {
                        _gameInstance.Connection.OnStatusChanged -= Connection_OnStatusChanged;
                        _gameInstance.ServerToClient.Player -= ServerToClient_Player;
                        // Removing is raised while the field still holds the old instance, so
                        // handlers can detach from it before it is replaced.
                        GameInstanceChanged?.Invoke(this, new InstanceChangedEventArgs<GameInstance>(_gameInstance, ChangeTypes.Removing));
                    }
                    _gameInstance = value;
                    // Setting null only detaches; no Adding event follows.
                    if (_gameInstance != null)
                    {
                        _gameInstance.Connection.OnStatusChanged += Connection_OnStatusChanged;
                        _gameInstance.ServerToClient.Player += ServerToClient_Player;
                        // Adding is raised after subscribing, so a handler that reads gameInstance
                        // sees the new value.
                        GameInstanceChanged?.Invoke(this, new InstanceChangedEventArgs<GameInstance>(_gameInstance, ChangeTypes.Adding));
                    }
                }
            }
        }
        private GameInstance _gameInstance;

        /// <summary>
        /// Raised when a GameInstance is adding or removing
        /// </summary>
        protected event EventHandler<InstanceChangedEventArgs<GameInstance>> GameInstanceChanged;

        /// <summary>
        /// Provides access to the SettingsManager for general settings
        /// </summary>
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
                // Same pattern as gameInstance: Removing for the old value, then Adding for the
                // new one, each only when not null.
                if (_settingsManager != value)
                {
                    if (_settingsManager != null)
                    {
                        SettingsManagerChanged?.Invoke(this, new InstanceChangedEventArgs<SettingsManager>(_settingsManager, ChangeTypes.Removing));
                    }
                    _settingsManager = value;
                    if (_settingsManager != null)
                    {
                        SettingsManagerChanged?.Invoke(this, new InstanceChangedEventArgs<SettingsManager>(_settingsManager, ChangeTypes.Adding));
                    }
                }
            }
        }
        private SettingsManager _settingsManager;

        /// <summary>
        /// Raised when a SettingsManager is adding or removing
        /// </summary>
        protected event EventHandler<InstanceChangedEventArgs<SettingsManager>> SettingsManagerChanged;

        /// <summary>
        /// Provides access to the character specific SettingsManager
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SettingsManager playerSettingsManager
        {
            get
            {
                return _playerSettingsManager;
            }
            set
            {
                // Character settings can change on their own, so this one raises its own event and
                // not SettingsManagerChanged.
                if (_playerSettingsManager != value)
                {
                    if (_playerSettingsManager != null)
                    {
                        PlayerSettingsManagerChanged?.Invoke(this, new InstanceChangedEventArgs<SettingsManager>(_playerSettingsManager, ChangeTypes.Removing));
                    }
                    _playerSettingsManager = value;
                    if (_playerSettingsManager != null)
                    {
                        PlayerSettingsManagerChanged?.Invoke(this, new InstanceChangedEventArgs<SettingsManager>(_playerSettingsManager, ChangeTypes.Adding));
                    }
                }
            }
        }
        private SettingsManager _playerSettingsManager;

        /// <summary>
        /// Raised when a character SettingsManager is adding or removing
        /// </summary>
        protected event EventHandler<InstanceChangedEventArgs<SettingsManager>> PlayerSettingsManagerChanged;

        private void ServerToClient_Player(object sender, PlayerEventArgs e)
        {
            // A tag of zero is handled as a logout: player state is cleared before subscribers are
            // told, with an empty name.
            if (e.tag == 0)
            {
                ClearGamePlugin(ClearTypeFlags.Player);
                PlayerChanged(string.Empty);
            }
            else
            {
                PlayerChanged(e.PlayerName);
            }
        }

        private void Connection_OnStatusChanged(object sender, ConnectionStatusEventArgs e)
        {
            // On disconnect, both server and player state are cleared before the status
            // notification, so overrides see a cleared plugin.
            if (e.Status == ConnectionStatuses.Disconnected)
            {
                ClearGamePlugin(ClearTypeFlags.Server | ClearTypeFlags.Player);
            }
            ConnectionStatusChanged(e.Status);
        }

        /// <summary>
        /// Notification that a player has logged in or out
        /// </summary>
        /// <param name="PlayerName">Player name or empty for player logout</param>
        protected virtual void PlayerChanged(string PlayerName) { }

        /// <summary>
        /// Notification that connection status has changed
        /// </summary>
        protected virtual void ConnectionStatusChanged(ConnectionStatuses connectionStatus) { }

        /// <summary>
        /// Flags can be combined, e.g. Server | Player = 3 on disconnect.
        /// </summary>
        [Flags]
        public enum ClearTypeFlags
        {
            Server = 1, //Clear server information only
            Player = 2  //Clear player information only
        }

        /// <summary>
        /// Allows clearing the plugins window for various reasons
        /// </summary>
        /// <param name="ClearTypes">Flags to indicate the reason for clearing</param>
        protected virtual void ClearGamePlugin(ClearTypeFlags ClearTypes) { }

        /// <summary>
        /// Allows UI thread action
        /// </summary>
        /// <param name="action">Action or lambda to be performed</param>
        protected void UIThread(MethodInvoker action)
        {
            var f = MainWindow;
            // Without a main window the action is dropped silently, not run on the calling thread.
            if (f == null)
            {
                return;
            }

            f.UIThread(action);
        }

        /// <summary>
        /// Allows a formatted MessageBox
        /// </summary>
        /// <param name="message">The message to be displayed</param>
        /// <param name="caption">Optional caption on window</param>
        protected void MessageBox(string message, string caption = "")
        {
            // Null and empty both fall back to the default caption.
            if (string.IsNullOrEmpty(caption))
            {
                caption = "Crossfire DockWindow Client";
            }

            Utility.Forms.FormFormattedMessageBox.Show(MainWindow, message, caption);
        }
    }
}
