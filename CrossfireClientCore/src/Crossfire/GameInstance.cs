/*
 * Runs one client session. It creates the socket connection, the inbound MessageHandler, the
 * outbound MessageBuilder and a set of managers that all share those three, then listens to the
 * handshake events. When the server's version arrives, it checks protocol numbers, replies with
 * its own, and sends setup options and info requests. Login then starts either at once with addme
 * or after the server answers the loginmethod setup. Key bindings and typed or templated commands
 * become user commands, with repeats of the same key dropped while its previous command is
 * pending; this state and the account fields reset on disconnect.
 */
using Common;
using CrossfireCore;
using ServerConfig = CrossfireCore.ServerConfig;
using CrossfireCore.ServerInterface;
using Crossfire.Keybinding;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Crossfire
{
    public class GameInstance
    {
        public const String DefaultClientVersionString = "Crossfire Client";

        public static Logger Logger { get; } = new Logger("GameInstance", Logger.Levels.Info);

        /// <summary>
        /// Holds the ID returned for the last command sent from a key binding. Together with
        /// DebounceKey it drops repeats of that key while UserCommandManager still reports this ID
        /// as waiting.
        /// </summary>
        private UInt16 WaitingForCommandID;
        private Keys DebounceKey;
        /// <summary>
        /// Requested through the loginmethod setup on servers at protocol 1026 or later; the
        /// server's answer, not this value, picks the login path.
        /// </summary>
        public Int32 LoginMethod { get; set; } = 2;

        public String ClientVersionString { get; set; } = DefaultClientVersionString;
        /// <summary>
        /// Compared with the version event's ClientToServerProtocolVersion, where a larger server
        /// value triggers the mismatch notice and a possible disconnect. Both override values are
        /// sent back in the version reply.
        /// </summary>
        public Int32 OverriddenClientProtocolVersion { get; set; } = 1023;
        /// <summary>
        /// Compared with the event's ServerToClientProtocolVersion; a mismatch in either direction
        /// only adds a notice to the client messages.
        /// </summary>
        public Int32 OverriddenServerProtocolVersion { get; set; } = 1030;
        public Boolean DisconnectOnProtocolMismatch { get; set; } = true;
        public Boolean Darkness { get; set; } = true;
        /// <summary>
        /// Sets how many spellmon setup commands are sent, with values 1 through SpellMon; 0 or
        /// less sends none.
        /// </summary>
        public Int32 SpellMon { get; set; } = 2;
        /// <summary>
        /// Applied only when MapSizeMode is Explicit, right after the handshake.
        /// </summary>
        public Size MapSize { get; set; } = new Size(11, 11);
        public Int32 NotificationLevel { get; set; } = 3;
        /// <summary>
        /// When true, commands run through ExecuteUserCommand or ExecuteGameCommand are echoed as
        /// client messages prefixed with "# ".
        /// </summary>
        public Boolean DisplayCommands = true;

        /// <summary>
        /// Sent as its integer value in the sound2 setup, so SoundMusic sends 3; the Description
        /// gives the combined member a display name.
        /// </summary>
        [Flags]
        public enum AudioSetttings
        {
            None = 0x00,

            Sound = 0x01,

            Music = 0x02,

            [Description("Sound + Music")]
            SoundMusic = Sound | Music
        }

        /// <summary>
        /// Maximum follows every maximum size the server reports, Explicit sets MapSize once after
        /// the handshake, and None makes neither handler call SetMapSize.
        /// </summary>
        public enum MapSizeModes
        {
            Maximum,
            Explicit,
            None
        }

        /// <summary>
        /// Raised once the login path is known; LoginMethod is 0 for the addme path, used for older
        /// servers or when a server answers 0.
        /// </summary>
        public event EventHandler<LoginEventArgs> OnLogin;
        public MessageHandler ServerToClient { get; }
        public MessageBuilder ClientToServer { get; }
        public SocketConnection Connection { get; }
        public CrossfireCore.Managers.InfoManagement.InfoManager InfoManager { get; }
        public CrossfireCore.Managers.MessageManagement.MessageManager MessageManager { get; }
        public CrossfireCore.Managers.ItemManagement.ItemManager ItemManager { get; }
        public Managers.FaceManagerImage FaceManager { get; }
        public CrossfireCore.Managers.PlayerManagement.PlayerManager PlayerManager { get; }
        public CrossfireCore.Managers.KnowledgeManagement.KnowledgeManager KnowledgeManager { get; }
        public CrossfireCore.Managers.QuestManagement.QuestManager QuestManager { get; }
        public CrossfireCore.Managers.SpellManagement.SpellManager SpellManager { get; }
        public CrossfireCore.Managers.SkillManagement.SkillManager SkillManager { get; }
        public Managers.UserCommandManager UserCommandManager { get; }
        public KeybindManager KeybindManager { get; }
        public CrossfireCore.Managers.MapSizeManagement.MapSizeManager MapSizeManager { get; }
        public CrossfireCore.Managers.MapManagement.MapManager MapManager { get; }
        public CrossfireCore.Managers.AnimationManagement.AnimationDataManager AnimationManager { get; }
        /// <summary>
        /// Either panel may be null, in which case SetCommandText and Refocus do nothing.
        /// </summary>
        public GamePanels.IGamePanelCommand CommandPanel { get; set; }
        public GamePanels.IGamePanelFocus FocusPanel { get; set; }
        public Boolean ExtendedStats { get; set; } = false;
        public Int32 FaceSet { get; set; } = 0;
        public MapSizeModes MapSizeMode { get; set; }


        public Boolean FaceCache { get; set; } = false;
        public Boolean Heartbeat { get; set; } = false;
        public Boolean RequestImageSums { get; set; } = false;
        /// <summary>
        /// Sent as num_look_objects only when above 0.
        /// </summary>
        public Int32 NumLookObjects { get; set; } = 0;
        public AudioSetttings Audio { get; set; } = AudioSetttings.None;

        /// <summary>
        /// Cleared whenever the connection reports Disconnected.
        /// </summary>
        public String AccountUsername { get; set; } = String.Empty;
        public String AccountPassword { get; set; } = String.Empty;

        public Boolean ValidPlayer
        {
            get
            {
                return this.PlayerManager.Player.ValidPlayer;
            }
        }

        /// <summary>
        /// Connection must exist before MessageHandler and MessageBuilder, and those before the
        /// managers that take all three. MapManager comes last because it needs the MapSizeManager
        /// and AnimationManager instances.
        /// </summary>
        public GameInstance()
        {
            this.Connection = new SocketConnection();
            this.ServerToClient = new MessageHandler(this.Connection);
            this.ClientToServer = new MessageBuilder(this.Connection);

            this.InfoManager = new CrossfireCore.Managers.InfoManagement.InfoManager(this.Connection, this.ClientToServer, this.ServerToClient);
            this.MessageManager = new CrossfireCore.Managers.MessageManagement.MessageManager(this.Connection, this.ClientToServer, this.ServerToClient);
            this.ItemManager = new CrossfireCore.Managers.ItemManagement.ItemManager(this.Connection, this.ClientToServer, this.ServerToClient);
            this.FaceManager = new Managers.FaceManagerImage(this.Connection, this.ClientToServer, this.ServerToClient); ;
            this.PlayerManager = new CrossfireCore.Managers.PlayerManagement.PlayerManager(this.Connection, this.ClientToServer, this.ServerToClient);
            this.KnowledgeManager = new CrossfireCore.Managers.KnowledgeManagement.KnowledgeManager(this.Connection, this.ClientToServer, this.ServerToClient);
            this.QuestManager = new CrossfireCore.Managers.QuestManagement.QuestManager(this.Connection, this.ClientToServer, this.ServerToClient);
            this.SpellManager = new CrossfireCore.Managers.SpellManagement.SpellManager(this.Connection, this.ClientToServer, this.ServerToClient);
            this.SkillManager = new CrossfireCore.Managers.SkillManagement.SkillManager(this.Connection, this.ClientToServer, this.ServerToClient);
            this.UserCommandManager = new Managers.UserCommandManager(this.Connection, this.ClientToServer, this.ServerToClient);
            this.KeybindManager = new KeybindManager(this.Connection, this.ClientToServer, this.ServerToClient);
            this.MapSizeManager = new CrossfireCore.Managers.MapSizeManagement.MapSizeManager(this.Connection, this.ClientToServer, this.ServerToClient);
            this.AnimationManager = new CrossfireCore.Managers.AnimationManagement.AnimationDataManager(this.Connection, this.ClientToServer, this.ServerToClient);
            this.MapManager = new CrossfireCore.Managers.MapManagement.MapManager(this.Connection, this.ClientToServer, this.ServerToClient, this.MapSizeManager, this.AnimationManager);

            this.Connection.OnStatusChanged += Connection_OnStatusChanged;

            this.ServerToClient.Version += this.ServerToClient_Version;
            this.ServerToClient.Setup += this.ServerToClient_Setup;
            this.ServerToClient.Goodbye += this.ServerToClient_Goodbye;

            this.InfoManager.InfoAvailable += this.InfoManager_InfoAvailable;
            this.MapSizeManager.MaximumMapSizeChanged += this.MapSizeManager_MaximumMapSizeChanged;
        }

        /// <summary>
        /// Resetting the debounce state means a command ID from the ended session is no longer
        /// checked against key presses in the next one.
        /// </summary>
        private void Connection_OnStatusChanged(Object sender, ConnectionStatusEventArgs e)
        {
            if (e.Status == ConnectionStatuses.Disconnected)
            {
                this.WaitingForCommandID = 0;
                this.DebounceKey = Keys.None;

                this.AccountUsername = String.Empty;
                this.AccountPassword = String.Empty;
            }
        }

        /// <summary>
        /// The server's goodbye closes the socket from this side as well.
        /// </summary>
        private void ServerToClient_Goodbye(Object sender, EventArgs e)
        {
            this.Connection.Disconnect();
        }

        private void ServerToClient_Version(Object sender, MessageHandler.VersionEventArgs e)
        {
            GameInstance.Logger.Info("Version: C->S: The server sends {0}, this client understands up to {1}", e.ClientToServerProtocolVersion, 1023);
            GameInstance.Logger.Info("Version: S->C: The server understands up to {0}, this client can send {1}", e.ServerToClientProtocolVersion, 1030);
            GameInstance.Logger.Info("Version: VersionString={0}", e.ClientVersionString);

            // When the server's value is above what this client accepts, the user is told. With
            // DisconnectOnProtocolMismatch the handler stops here without replying; otherwise the
            // handshake continues.
            if (e.ClientToServerProtocolVersion > this.OverriddenClientProtocolVersion)
            {
                String verString = $"This client does not support server protocol version {e.ClientToServerProtocolVersion}. This client knows protocol versions up to {this.OverriddenClientProtocolVersion}.";
                this.MessageManager.AddClientMessage(verString, ServerConfig.NewClient.MsgSubTypeClient.Server);

                if (this.DisconnectOnProtocolMismatch)
                {
                    this.Connection.Disconnect();
                    return;
                }
            }

            // This direction never disconnects: a higher or lower server value only adds a notice,
            // and an equal value adds nothing.
            if (e.ServerToClientProtocolVersion > this.OverriddenServerProtocolVersion)
            {
                String verString = $"The server supports protocol version {e.ServerToClientProtocolVersion}. This client knows protocol versions up to {this.OverriddenServerProtocolVersion}. Consider upgrading the client.";
                this.MessageManager.AddClientMessage(verString, ServerConfig.NewClient.MsgSubTypeClient.Server);
            }
            else if (e.ServerToClientProtocolVersion < this.OverriddenServerProtocolVersion)
            {
                String verString = $"The server supports protocol version {e.ServerToClientProtocolVersion}. This client knows protocol versions up to {this.OverriddenServerProtocolVersion} and may send invalid messages to the server.";
                this.MessageManager.AddClientMessage(verString, ServerConfig.NewClient.MsgSubTypeClient.Server);
            }

            // A blank ClientVersionString falls back to DefaultClientVersionString.
            this.ClientToServer.SendVersion(this.OverriddenClientProtocolVersion, this.OverriddenServerProtocolVersion, String.IsNullOrWhiteSpace(this.ClientVersionString) ? DefaultClientVersionString : this.ClientVersionString);

            // Send this before querying server
            if (e.ServerToClientProtocolVersion >= 1026)
            {
                // These options go only to servers at protocol 1026 or later; tick, want_pickup,
                // map2cmd and newmapcmd are always turned on.
                this.ClientToServer.SendSetup("notifications", this.NotificationLevel);
                this.ClientToServer.SendSetup("tick", true);
                this.ClientToServer.SendSetup("want_pickup", true);
                this.ClientToServer.SendSetup("faceset", this.FaceSet);
                this.ClientToServer.SendSetup("facecache", this.FaceCache);
                this.ClientToServer.SendSetup("darkness", this.Darkness);
                this.ClientToServer.SendSetup("extended_stats", this.ExtendedStats);
                this.ClientToServer.SendSetup("map2cmd", true);
                this.ClientToServer.SendSetup("newmapcmd", true);

                if (this.NumLookObjects > 0)
                {
                    this.ClientToServer.SendSetup("num_look_objects", this.NumLookObjects);
                }

                // With SpellMon 2, this sends spellmon 1 and then spellmon 2.
                for (Int32 i = 1; i <= this.SpellMon; ++i)
                {
                    this.ClientToServer.SendSetup("spellmon", i);
                }

                this.ClientToServer.SendSetup("sound2", (Int32)this.Audio);
                this.ClientToServer.SendSetup("beat", this.Heartbeat);
            }

            // SetupMapSize is called in every mode, before any explicit size is set.
            this.MapSizeManager.SetupMapSize();

            if (this.MapSizeMode == MapSizeModes.Explicit)
            {
                this.MapSizeManager.SetMapSize(this.MapSize.Width, this.MapSize.Height);
            }

            // Info requests go out after the setup options, and only to servers at protocol 1023
            // or later.
            if (e.ServerToClientProtocolVersion >= 1023)
            {
                this.InfoManager.RequestSkillInfo();
                this.InfoManager.RequestExperienceTable();
                this.InfoManager.RequestSpellPaths();
                this.InfoManager.RequestKnowledgeInfo();
                this.InfoManager.RequestRaces();
                this.InfoManager.RequestClasses();
                this.InfoManager.RequestStartingMap();
                this.InfoManager.RequestNewCharInfo();
                this.InfoManager.RequestImageInfo();
            }

            // Newer servers negotiate the login method and answer through ServerToClient_Setup.
            // Older ones get addme at once, and OnLogin fires here with method 0.
            if (e.ServerToClientProtocolVersion >= 1026)
            {
                this.ClientToServer.SendSetup("loginmethod", this.LoginMethod);
            }
            else
            {
                this.ClientToServer.SendAddMe();
                this.OnLogin?.Invoke(this, new LoginEventArgs() { LoginMethod = 0 });
            }
        }

        private void MapSizeManager_MaximumMapSizeChanged(Object sender, CrossfireCore.Managers.MapSizeManagement.MapSizeEventArgs e)
        {
            // Resize the map when the server sends a new maximum viewable area
            if (this.MapSizeMode == MapSizeModes.Maximum)
            {
                this.MapSizeManager.SetMapSize(e.Width, e.Height);
            }
        }

        /// <summary>
        /// mapsize replies are ignored here without logging, loginmethod drives login, and every
        /// other reply is only logged.
        /// </summary>
        private void ServerToClient_Setup(Object sender, MessageHandler.SetupEventArgs e)
        {
            switch (e.SetupCommand.ToLower())
            {
                case "mapsize":
                    break;

                case "loginmethod":
                    {
                        GameInstance.Logger.Info("Setup: {0}={1}", e.SetupCommand, e.SetupValue);

                        // A reply that is not an integer counts as method 0; the text "FALSE" is
                        // accepted silently, and any other text is logged as an error.
                        if (!Int32.TryParse(e.SetupValue, out Int32 responseMethod))
                        {
                            responseMethod = 0;

                            if (e.SetupValue != "FALSE")
                            {
                                GameInstance.Logger.Error("Setup: loginmethod response was {0}", e.SetupValue);
                            }
                        }

                        // A different answer only produces a warning; the server's method is used
                        // from here on.
                        if (responseMethod != this.LoginMethod)
                        {
                            GameInstance.Logger.Warning("Setup: Wanted LoginMethod {0}, Server using {1}", this.LoginMethod, responseMethod);
                        }

                        // Determine how to initiate login
                        if (responseMethod == 0)
                        {
                            // Method 0 uses the addme login. Any other method is the account flow,
                            // which first fetches the message of the day, news and rules.
                            this.ClientToServer.SendAddMe();
                        }
                        else
                        {
                            this.InfoManager.RequestMOTD();
                            this.InfoManager.RequestNews();
                            this.InfoManager.RequestRules();
                        }

                        // OnLogin carries the server's method, which may differ from LoginMethod.
                        this.OnLogin?.Invoke(this, new LoginEventArgs() { LoginMethod = responseMethod });
                    }
                    break;

                default:
                    GameInstance.Logger.Info("Setup: {0}={1}", e.SetupCommand, e.SetupValue);
                    break;
            }
        }

        private void InfoManager_InfoAvailable(Object sender, CrossfireCore.Managers.InfoManagement.InfoManager.InfoAvailableEventArgs e)
        {
            switch (e.InfoType)
            {
                case "image_info":
                    {
                        if (this.RequestImageSums)
                        {
                            // Checksums are requested in ranges of 500 faces; with LastFace 1200
                            // the ranges are 1–500, 501–1000 and 1001–1200. Nothing is requested
                            // when RequestImageSums is false or LastFace is below 1.
                            for (Int32 face = 1; face <= this.InfoManager.ImageInfo.LastFace; face += 500)
                            {
                                this.InfoManager.RequestImageSums(face, Math.Min(face + 500 - 1, this.InfoManager.ImageInfo.LastFace));
                            }
                        }
                    }
                    break;

                case "image_sums":
                    {
                        // Asks for faces only once every checksum has arrived. The loop runs
                        // through LastFace, so every face up to the last is requested here.
                        if ((this.InfoManager.ImageSums.Count == this.InfoManager.ImageInfo.LastFace))
                        {
                            for (Int32 face = 1; face <= this.InfoManager.ImageInfo.LastFace; face++)
                            {
                                // Sends one askface request per face, in face-number order.
                                this.ClientToServer.SendAskFace(face);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Processes a key-down for modifier key bindings
        /// </summary>
        /// <param name="keyData">Key data associated with command</param>
        /// <returns>True if 'keyData' represents a modifier binding, False otherwise</returns>
        public Boolean HandleModifierDown(Keys keyData)
        {
            // Modifier bindings never use edit mode, so their command is always sent, subject to
            // the same debounce as regular keys.
            ModifierBinding binding = this.KeybindManager.GetModifierBinding(keyData, ModifierBinding.KeypressTypes.Down);
            if (binding == null)
            {
                GameInstance.Logger.Debug("Unknown Modifier Binding (down): {0}", keyData);
                return false;
            }

            HandleBindingCommand(binding.Command, keyData, false);
            return true;
        }

        /// <summary>
        /// Processes a key-up for modifier key bindings
        /// </summary>
        /// <param name="keyData">Key data associated with command</param>
        /// <returns>True if 'keyData' represents a modifier binding, False otherwise</returns>
        public Boolean HandleModifierUp(Keys keyData)
        {
            ModifierBinding binding = this.KeybindManager.GetModifierBinding(keyData, ModifierBinding.KeypressTypes.Up);
            if (binding == null)
            {
                GameInstance.Logger.Debug("Unknown Modifier Binding (up): {0}", keyData);
                return false;
            }

            HandleBindingCommand(binding.Command, keyData, false);
            return true;
        }

        /// <summary>
        /// Processes a key-press for regular key bindings
        /// </summary>
        /// <param name="keyData">Key data associated with command</param>
        /// <returns>True if 'keyData' represents a defined binding, False otherwise</returns>
        public Boolean HandleKeyPress(Keys keyData)
        {
            // Regular bindings pass their own EditMode, so a binding can fill the command line
            // instead of sending.
            KeyBind binding = this.KeybindManager.GetKeyBinding(keyData);
            if (binding == null)
            {
                GameInstance.Logger.Debug("Unknown Binding: {0}", keyData);
                return false;
            }

            HandleBindingCommand(binding.Command, keyData, binding.EditMode);
            return true;
        }

        /// <summary>
        /// In edit mode, the command text replaces the panel contents, and a space is appended
        /// after non-empty text so that arguments can be typed. Otherwise the command is sent
        /// unless the same key's previous command is still pending.
        /// </summary>
        private void HandleBindingCommand(String Command, Keys keyData, Boolean EditMode)
        {
            if (EditMode)
            {
                SetCommandText(Command, false);

                if (!String.IsNullOrEmpty(Command))
                {
                    SetCommandText(" ", true);
                }
            }
            else
            {
                if (this.UserCommandManager.WaitingForCommand(this.WaitingForCommandID))
                {
                    // A different key is never dropped, even while an earlier command is pending.
                    if (this.DebounceKey == keyData)
                    {
                        GameInstance.Logger.Debug("Dropped Command {0} [{1}], Waiting for CommandID {2}", Command, this.DebounceKey, this.WaitingForCommandID);
                        return;
                    }
                }

                UInt16 cmdID = this.UserCommandManager.SendUserCommand(Command);
                // An ID of 0 leaves the previous ID and key in place, so debounce keeps tracking
                // the earlier command.
                if (cmdID != 0)
                {
                    this.WaitingForCommandID = cmdID;
                    this.DebounceKey = keyData;
                }

                // Focus returns to FocusPanel after each sent command; a dropped command returns
                // before reaching this.
                Refocus();
            }
        }

        public void Refocus()
        {
            this.FocusPanel?.Focus();
        }

        public void SetCommandText(String Command, Boolean Append)
        {
            CommandPanel?.SetCommandText(Command, Append);
        }

        /// <summary>
        /// Typed commands skip the key debounce and do not refocus; null or empty text is ignored.
        /// </summary>
        public void ExecuteUserCommand(String command)
        {
            if (String.IsNullOrEmpty(command))
            {
                return;
            }

            if (this.DisplayCommands)
            {
                this.MessageManager.AddClientMessage(("# " + command), ServerConfig.NewClient.MsgSubTypeClient.Notice);
            }

            this.UserCommandManager.SendUserCommand(command);
        }

        public void ExecuteGameCommand(CrossfireData.GameCommand command, IWin32Window owner)
        {
            if (command == null)
            {
                return;
            }

            // Matches placeholders such as {target}; group 1 is the name looked up among the
            // command's parameters.
            String pattern = @"{(\w+)}";
            String commandText = command.CommandString;

            Dictionary<String, String> replacements = new Dictionary<String, String>();
            foreach (Match match in Regex.Matches(commandText, pattern, RegexOptions.IgnoreCase))
            {
                String paramName = match.Groups[1].Value;
                // Uses the matching parameter's Title for the prompt, or the raw placeholder name
                // when no parameter matches.
                String paramTitle = command.CommandParameters.FirstOrDefault(x => x.ParameterID == paramName)?.Title ?? paramName;

                // A prompt appears for each occurrence, so a placeholder written twice is asked
                // twice and the last answer is used for both.
                String value = Utility.Forms.FormPromptString.PromptString(owner, $"Enter {paramTitle}");
                if (String.IsNullOrWhiteSpace(value))
                {
                    // A blank answer cancels the whole command, and nothing is sent.
                    return;
                }

                // Answers are trimmed, so for "cast {spell}" and the input " fire " the sent text
                // is "cast fire".
                replacements[match.Value] = value.Trim();
            }

            foreach (KeyValuePair<String, String> replacement in replacements)
            {
                commandText = commandText.Replace(replacement.Key, replacement.Value);
            }

            if (this.DisplayCommands)
            {
                this.MessageManager.AddClientMessage(("# " + commandText), ServerConfig.NewClient.MsgSubTypeClient.Notice);
            }

            this.UserCommandManager.SendUserCommand(commandText);
            this.Refocus();
        }

        /// <summary>
        /// Host and player name are read null-safely; UserData returns null when the scope needs a
        /// name that is missing.
        /// </summary>
        public String GetUserDataFileName(UserData.Scopes scope, String extension)
        {
            return UserData.BuildDataFileName(scope, extension, this.Connection?.Host, this.PlayerManager?.Player?.Name);
        }
    }
}
