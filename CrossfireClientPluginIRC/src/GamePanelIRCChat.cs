/*
 * Provides a dockable IRC chat panel for the game client, built on a SmartIrc4net IrcClient.
 * Toolbar buttons connect, quit and change the nick. Connecting starts a background task that logs
 * in and listens. Client events raised there feed two targets: the destination combo box of
 * channel and nick names, and the message view, where each line goes through IRCToRtf and is
 * appended as RTF via the controls' UIThread helper. Typed text is sent to the selected
 * destination and echoed locally. Zoom is stored in the IRC settings page and mirrored between the
 * page and the message view, with two flags keeping each direction from feeding the other.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Crossfire.GamePanels;
using CrossfireClientCore;
using Common.Settings;
using Meebey.SmartIrc4net;
using Crossfire.Utility.Forms;
using TheBlackRoom.System.Extensions;
using TheBlackRoom.WinForms.Extensions;
using CrossfireClientCore.GamePanels;
using TheBlackRoom.WinForms.Helpers.RichTextBoxHelpers;
using TheBlackRoom.WinForms.Controls;

#pragma warning disable IDE1006 // Naming Styles

namespace CrossfireClientPluginIRC
{
    [Export(typeof(GamePanelBase))]
    public class GamePanelIRCChat : GamePanel
    {
// Variables
        GameSettingsIRCChat gsIRCChat;
        /// <summary>
        /// Stays false until the settings page has pushed a zoom factor to the message view; until
        /// then ContentsResized does not write the view's zoom back to the settings.
        /// </summary>
        private bool _SetInitialZoom;
        /// <summary>
        /// True only while Settings_SettingsChanged is assigning the view's ZoomFactor, so a resize
        /// event raised by that assignment is not copied back into the setting.
        /// </summary>
        private bool _SettingZoomViaProperty;
        /// <summary>
        /// Bounds and step for the zoom buttons; results are rounded to one decimal, so 1.0 steps
        /// to 1.2, then 1.4, and so on.
        /// </summary>
        const float MinZoom = 0.6f, MaxZoom = 2f, ZoomStep = 0.2f;

        /// <summary>
        /// Created once in SetupIRCClient and reused across every connect and quit.
        /// </summary>
        private IrcClient _ircClient;
        /// <summary>
        /// Nick for the next login; null until the first connect, then kept so later prompts offer
        /// the last nick entered.
        /// </summary>
        private string _ircNick;

// Constructor
        public GamePanelIRCChat()
            : base()
        {
            InitializeComponent();

            this.SettingsManagerChanged += GameWindow_SettingsManagerChanged;
            // The wheel handler reads scroll and zoom values from gsIRCChat, so it needs a
            // settings page to be attached.
            rtbMessages.MouseWheel += rtbMessages_MouseWheel;

            // Register toolbar
            RegisterToolbar(tsConnection, true, "IRCConnectionToolbar");
            RegisterToolbar(tsMessages, true, "IRCMessagesToolbar");

            // Setup IRC client
            SetupIRCClient();
        }

        private void GameWindow_SettingsManagerChanged(object sender, InstanceChangedEventArgs<SettingsManager> e)
        {
            switch (e.Type)
            {
                case ChangeTypes.Adding:
                    // Adding fetches the page under the key "ircchat" and subscribes for zoom
                    // changes; Removing undoes both. Most members read gsIRCChat without a null
                    // check, so they expect the Adding case to have run first.
                    gsIRCChat = e.Instance.RequestSettingsPage<GameSettingsIRCChat>("ircchat");
                    gsIRCChat.SettingChanged += Settings_SettingsChanged;
                    break;
                case ChangeTypes.Removing:
                    gsIRCChat.SettingChanged -= Settings_SettingsChanged;
                    gsIRCChat = null;
                    break;
            }
        }

// Overrides
        public override Image ToolMenuImage
        {
            get { return Properties.Resources.CodeReview_16x; }
        }

        public override ToolStripItemDisplayStyle ToolBarDisplayStyle
        {
            get { return ToolStripItemDisplayStyle.Image; }
        }

        public override CrossfireClientCore.GamePanels.GamePanelTypeFlags GamePanelType
        {
            get
            {
                return GamePanelTypeFlags.External;
            }
        }

        protected override IEnumerable<SettingsPage> SettingsPages
        {
            get
            {
                yield return gsIRCChat;
            }
        }

        protected override ToolbarSettingsPage CustomToolbarSettingsPage
        {
            get
            {
                return new IRCMessagesToolbarSettingsPage();
            }
        }

        public override IEnumerable<Control> DefaultKeyboardHandling
        {
            get
            {
                yield return txtMessage;
            }
        }

// Eventing
        private void rtbMessages_MouseWheel(object sender, MouseEventArgs e)
        {
            RichTextBoxMouseWheelScrollHelper.RichTextBoxMouseWheelScroller(sender, e, gsIRCChat.MouseWheelScrollAmount, gsIRCChat.MouseWheelZoom);
        }

        /// <summary>
        /// Acts on Ctrl+Backspace, Return and Escape and marks only those as handled; any other
        /// key, plain Backspace included, returns early so the text box edits as usual.
        /// </summary>
        private void txtMessage_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Back:
                    if (e.Modifiers.HasFlag(Keys.Control))
                    {
                        txtMessage.Text = string.Empty;
                    }
                    else
                    {
                        return;
                    }
                    break;

                case Keys.Return:
                    // The box is cleared only when SendIRCMessage reports a send, so the text
                    // survives when not connected or with no destination chosen; focus goes back
                    // to the game either way.
                    if (SendIRCMessage(txtMessage.Text))
                    {
                        txtMessage.Text = string.Empty;
                    }
                    gameInstance.Refocus();
                    break;

                case Keys.Escape:
                    txtMessage.Text = string.Empty;
                    gameInstance.Refocus();
                    break;

                default:
                    return;
            }

            e.Handled = true;
            e.SuppressKeyPress = true; //Disable the Windows keyboard "bing"
        }

        private void Settings_SettingsChanged(object sender, SettingChangedEventArgs e)
        {
            // Only the ZoomFactor setting of this panel's own page is acted on; any other setting
            // name falls through.
            if (sender == gsIRCChat)
            {
                switch (e.SettingName)
                {
                    case nameof(gsIRCChat.ZoomFactor):
                        _SettingZoomViaProperty = true;
                        rtbMessages.ZoomFactor = gsIRCChat.ZoomFactor;
                        _SettingZoomViaProperty = false;
                        // From here on, zoom changes made on the view itself may be written back
                        // to the setting by rtbMessages_ContentsResized.
                        _SetInitialZoom = true;
                        break;
                }
            }
        }

        protected override IEnumerable<Control> ApplyThemeBackgroundColour
        {
            get
            {
                // Adds the input box, destination list and message view to the base class's
                // controls so the theme background reaches them; the foreground and font
                // properties below add the same three controls.
                return base.ApplyThemeBackgroundColour
                    .Concat(txtMessage)
                    .Concat(cmbDestination)
                    .Concat(rtbMessages)
                    ;
            }
        }

        protected override IEnumerable<Control> ApplyThemeForegroundColour
        {
            get
            {
                return base.ApplyThemeForegroundColour
                    .Concat(txtMessage)
                    .Concat(cmbDestination)
                    .Concat(rtbMessages)
                    ;
            }
        }

        protected override IEnumerable<Control> ApplyThemeFont
        {
            get
            {
                return base.ApplyThemeFont
                    .Concat(txtMessage)
                    .Concat(cmbDestination)
                    .Concat(rtbMessages)
                    ;
            }
        }

        protected override IEnumerable<ToolStrip> ApplyThemeToolStrip
        {
            get
            {
                // Both toolbars get the theme's tool strip styling along with the base set.
                return base.ApplyThemeToolStrip
                    .Concat(tsConnection)
                    .Concat(tsMessages)
                    ;
            }
        }

        private void rtbMessages_ContentsResized(object sender, ContentsResizedEventArgs e)
        {
            // Skips the write-back before any setting has been applied, so the view's startup zoom
            // cannot overwrite the saved value, and skips it while the settings handler is itself
            // setting the zoom.
            if (!_SetInitialZoom || _SettingZoomViaProperty)
            {
                return;
            }

            // Writing only on a difference keeps resizes that leave the zoom alone from touching
            // the setting.
            if (gsIRCChat.ZoomFactor != rtbMessages.ZoomFactor)
            {
                gsIRCChat.ZoomFactor = rtbMessages.ZoomFactor;
            }
        }

        private void rtbMessages_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // A clicked link is copied to the clipboard rather than opened, and a box confirms the
            // copy.
            System.Windows.Forms.Clipboard.SetText(e.LinkText);
            MessageBox.Show(this, "Copied link to clipboard", "Crossfire DockWindow Client", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void tsbClearMessages_Click(object sender, System.EventArgs e)
        {
            ClearIRCMessages();
        }

        private void tsbCopyMessages_Click(object sender, System.EventArgs e)
        {
            rtbMessages.CopySelectedOrAll();
        }

        private void tsbZoomIn_Click(object sender, System.EventArgs e)
        {
            // The change goes to the setting, not the view; Settings_SettingsChanged then applies
            // it. Rounding to one decimal drops float error, so repeated steps stay on values such
            // as 1.4 instead of drifting just off them.
            if (gsIRCChat.ZoomFactor < MaxZoom)
            {
                gsIRCChat.ZoomFactor = (float)Math.Round(gsIRCChat.ZoomFactor + ZoomStep, 1);
            }
        }

        private void tsbZoomOut_Click(object sender, System.EventArgs e)
        {
            // Mirrors zoom in: 1.0 becomes 0.8, and no step is taken once the factor is at or
            // below MinZoom.
            if (gsIRCChat.ZoomFactor > MinZoom)
            {
                gsIRCChat.ZoomFactor = (float)Math.Round(gsIRCChat.ZoomFactor - ZoomStep, 1);
            }
        }

        private void tsbConnect_Click(object sender, System.EventArgs e)
        {
            ConnectIRCServer();
        }

        private void tsbDisconnect_Click(object sender, System.EventArgs e)
        {
            QuitIRCServer();
        }

        private void tsbUserName_Click(object sender, System.EventArgs e)
        {
            ChangeIRCNick();
        }

// Tools
        public void ClearIRCMessages()
        {
            // Clearing goes through UIThread, the same helper every IRC event handler here uses to
            // reach the controls.
            rtbMessages.UIThread(delegate
            {
                rtbMessages.Clear();
            });
        }

        /// <summary>
        /// messageEnabled lets callers pass a display setting such as DisplayMOTD; when false, the
        /// line is dropped before any conversion.
        /// </summary>
        public void AddIRCMessage(string message, bool messageEnabled = true)
        {
            if (!messageEnabled)
            {
                return;
            }

            // The RTF is built before the UIThread call, using the window theme's foreground
            // colour and font name, which the converter writes into its colour and font tables.
            string rtfMessage = this.IRCToRtf(message, gsThemeWindow.ForegroundColour, gsThemeWindow.Font?.Name);

            rtbMessages.UIThread(delegate
            {
                // A newline goes before every message except the first, so the view never ends
                // with a blank line.
                if (rtbMessages.TextLength > 0) rtbMessages.AppendText(System.Environment.NewLine);
                rtbMessages.AppendRtf(rtfMessage);
            });
        }

        /// <summary>
        /// Subscribes every handler once, at construction. Join, Part, Kick and NickChange each get
        /// two handlers: the first set keeps cmbDestination in step with names on the server, the
        /// later set logs the event. Handlers that touch the combo box wrap their work in UIThread;
        /// the logging ones leave that to AddIRCMessage.
        /// </summary>
        private void SetupIRCClient()
        {
            // Setup IRC Client
            _ircClient = new Meebey.SmartIrc4net.IrcClient();
            _ircClient.IdleWorkerInterval = 10;

            // IRC Event Handlers
            _ircClient.OnConnected += _ircClient_OnConnected;
            _ircClient.OnRegistered += _ircClient_OnRegistered;
            // A disconnect empties the destination list; OnRegistered adds the channel back on the
            // next login.
            _ircClient.OnDisconnected += delegate (object sender, EventArgs e)
            {
                cmbDestination.UIThread(delegate
                {
                    cmbDestination.Items.Clear();
                });
            };

            // NickName management
            _ircClient.OnJoin += delegate (object sender, JoinEventArgs e)
            {
                cmbDestination.UIThread(delegate
                {
                    cmbDestination.Items.AddUnique(e.Who);
                });
            };

            _ircClient.OnPart += delegate (object sender, PartEventArgs e)
            {
                cmbDestination.UIThread(delegate
                {
                    cmbDestination.Items.Remove(e.Who);
                });
            };

            _ircClient.OnKick += delegate (object sender, KickEventArgs e)
            {
                cmbDestination.UIThread(delegate
                {
                    cmbDestination.Items.Remove(e.Whom);
                });
            };

            // The names reply lists the channel's users, added without duplicates.
            _ircClient.OnNames += delegate (object sender, NamesEventArgs e)
            {
                cmbDestination.UIThread(delegate
                {
                    cmbDestination.Items.AddRangeUnique(e.UserList);
                });
            };

            _ircClient.OnNickChange += delegate (object sender, NickChangeEventArgs e)
            {
                cmbDestination.UIThread(delegate
                {
                    cmbDestination.Items.Remove(e.OldNickname);
                    cmbDestination.Items.AddUnique(e.NewNickname);
                });
            };

            // Log Management
            _ircClient.OnError += delegate (object sender, ErrorEventArgs e)
            {
                this.AddIRCMessage("** " + e.ErrorMessage + " **");
            };

            _ircClient.OnQueryMessage += delegate (object sender, IrcEventArgs e)
            {
                // A query is a private message to this client, so the recipient shown is the
                // current nick.
                string toUser = _ircClient.Nickname;
                this.AddIRCMessage("<" + e.Data.Nick + " to " + toUser + "> " + e.Data.Message);
            };

            _ircClient.OnQueryAction += delegate (object sender, ActionEventArgs e)
            {
                string toUser = _ircClient.Nickname;
                this.AddIRCMessage("[Action] <" + e.Data.Nick + " to " + toUser + "> " + e.Data.Message);
            };

            _ircClient.OnQueryNotice += delegate (object sender, IrcEventArgs e)
            {
                // Notices, MOTD lines, topics and nick events each check a display setting;
                // channel and private messages always show.
                this.AddIRCMessage("[Notice] " + e.Data.Message, gsIRCChat.DisplaySystem);
            };

            _ircClient.OnChannelMessage += delegate (object sender, IrcEventArgs e)
            {
                this.AddIRCMessage("<" + e.Data.Nick + " to " + e.Data.Channel + "> " + e.Data.Message);
            };

            _ircClient.OnChannelAction += delegate (object sender, ActionEventArgs e)
            {
                this.AddIRCMessage("[Action] <" + e.Data.Nick + " to " + e.Data.Channel + "> " + e.Data.Message);
            };

            _ircClient.OnChannelNotice += delegate (object sender, IrcEventArgs e)
            {
                this.AddIRCMessage("[Notice] " + e.Data.Nick + " @ " + e.Data.Channel + "> " + e.Data.Message);
            };

            _ircClient.OnMotd += delegate (object sender, MotdEventArgs e)
            {
                // A null MOTD line is logged as an empty line.
                this.AddIRCMessage(e.MotdMessage ?? "", gsIRCChat.DisplayMOTD);
            };

            _ircClient.OnTopic += delegate (object sender, TopicEventArgs e)
            {
                this.AddIRCMessage("[Topic @ " + e.Data.Channel + "] " + e.Topic, gsIRCChat.DisplayTopic);
            };

            _ircClient.OnTopicChange += delegate (object sender, TopicChangeEventArgs e)
            {
                this.AddIRCMessage("[Topic @ " + e.Data.Channel + "] " + e.NewTopic, gsIRCChat.DisplayTopic);
            };

            _ircClient.OnNickChange += delegate (object sender, NickChangeEventArgs e)
            {
                this.AddIRCMessage(e.OldNickname + " is now " + e.NewNickname, gsIRCChat.DisplayNickEvents);
            };

            _ircClient.OnJoin += delegate (object sender, JoinEventArgs e)
            {
                this.AddIRCMessage(e.Who + " joined " + e.Data.Channel, gsIRCChat.DisplayNickEvents);
            };

            _ircClient.OnPart += delegate (object sender, PartEventArgs e)
            {
                this.AddIRCMessage(e.Who + " left " + e.Data.Channel, gsIRCChat.DisplayNickEvents);
            };

            _ircClient.OnKick += delegate (object sender, KickEventArgs e)
            {
                this.AddIRCMessage(e.Whom + " kicked from " + e.Data.Channel, gsIRCChat.DisplayNickEvents);
            };
        }

        /// <summary>
        /// Refuses when already connected, offers the last nick (the player's name the first time),
        /// then calls Connect. Login and listening happen later, in ConnectTask, which is started
        /// from OnConnected. A ConnectionException is written into the message view rather than
        /// thrown.
        /// </summary>
        private void ConnectIRCServer()
        {
            if (_ircClient.IsConnected)
            {
                MessageBox.Show(this, "Already connected", "Crossfire DockWindow Client", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            if (_ircNick == null)
            {
                _ircNick = this.gameInstance.PlayerManager.Player.Name.Trim();
            }

            // Cancelling the prompt leaves _ircNick null, so the next attempt again offers the
            // player's name; an empty or blank entry also stops the connect.
            _ircNick = FormPromptString.PromptString(this, "Enter a nick for IRC", _ircNick)?.Trim();

            if (string.IsNullOrEmpty(_ircNick))
            {
                return;
            }

            try
            {
                _ircClient.Connect(gsIRCChat.IRCAddress, gsIRCChat.IRCPort);
            }
            catch (Meebey.SmartIrc4net.ConnectionException ex)
            {
                this.AddIRCMessage("[Socket] " + ex.Message);
            }
        }

        private void _ircClient_OnConnected(object sender, EventArgs e)
        {
            // Listen blocks until the connection ends, so login and the read loop run on a pool
            // thread instead of the thread that raised OnConnected.
            Task.Run(new Action(ConnectTask));
        }

        private void ConnectTask()
        {
            try
            {
                // The nick also serves as the real name. Listen returns when the connection ends,
                // and the Disconnect after it runs only if the client still reports connected.
                this._ircClient.Login(_ircNick, _ircNick);

                this._ircClient.Listen();

                if (this._ircClient.IsConnected)
                {
                    this._ircClient.Disconnect();
                }
            }
            catch (Meebey.SmartIrc4net.ConnectionException e)
            {
                // Nothing on this pool thread can catch an exception, so both kinds are written
                // into the message view.
                this.AddIRCMessage("[Socket] " + e.Message);
            }
            catch (Exception e)
            {
                this.AddIRCMessage("[Exception] " + e.Message);
            }

        }

        private void QuitIRCServer()
        {
            if (!_ircClient.IsConnected)
            {
                MessageBox.Show(this, "Not connected", "Crossfire DockWindow Client", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // A null reply cancels. An empty or blank reply quits without a message; otherwise the
            // trimmed text is sent as the quit message.
            string quitMessage = FormPromptString.PromptString(this, "Enter quit message for IRC or cancel quit", "");

            if (quitMessage == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(quitMessage))
            {
                this._ircClient.RfcQuit(Priority.Medium);
            }
            else
            {
                this._ircClient.RfcQuit(quitMessage.Trim(), Priority.Medium);
            }
    
        }

        /// <summary>
        /// Returns true only when a message was handed to the client. Not connected, blank text or
        /// no selected destination all return false, and only the not-connected case tells the
        /// user.
        /// </summary>
        public bool SendIRCMessage(string message)
        {
            if (!_ircClient.IsConnected)
            {
                MessageBox.Show(this, "Not connected", "Crossfire DockWindow Client", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            message = message?.Trim();
            if (string.IsNullOrEmpty(message))
            {
                return false;
            }

            // The selected item is a channel or nick name; the as cast turns anything else into
            // null, which stops the send.
            string destination = cmbDestination.SelectedItem as string;

            if (string.IsNullOrEmpty(destination))
            {
                return false;
            }

            if (destination != _ircClient.Nickname) //Prevent messages from self
            {
                // Sent lines are echoed in the same form as received ones, e.g. "<me to #chan>
                // hello".
                this.AddIRCMessage("<" + _ircClient.Nickname + " to " + destination + "> " + message);
            }

            _ircClient.SendMessage(Meebey.SmartIrc4net.SendType.Message, destination, message);

            return true;
        }

        private void ChangeIRCNick()
        {
            if (!this._ircClient.IsConnected)
            {
                MessageBox.Show(this, "Not connected", "Crossfire DockWindow Client", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // The combo list and the log update only when the client raises OnNickChange for the
            // new nick.
            string newNick = FormPromptString.PromptString(this, "Enter a username for IRC", "");

            if (string.IsNullOrEmpty(newNick))
            {
                return;
            }

            _ircClient.RfcNick(newNick);
        }

        private void _ircClient_OnRegistered(object sender, EventArgs e)
        {
            // Runs once the server accepts the login. It joins the configured channel and selects
            // it as the destination, so Return sends to the channel by default.
            this._ircClient.RfcJoin(gsIRCChat.IRCChannel);

            cmbDestination.UIThread(delegate
            {
                cmbDestination.Items.AddUnique(gsIRCChat.IRCChannel);
                cmbDestination.SelectedIndex = cmbDestination.Items.Count - 1;
            });
        }

        /// <summary>
        /// Builds a standalone RTF document from one IRC line. It escapes RTF special characters,
        /// turns formatting control characters into RTF control words and maps colour codes to
        /// colour table indices. It then wraps the result in a header holding a one-font table and
        /// a 17-colour table whose first entry is DefaultColour.
        /// </summary>
        public string IRCToRtf(string Message, Color DefaultColour, string DefaultFont)
        {
            // Backslashes must be escaped before braces, or the backslashes added for { and }
            // would be doubled. Environment.NewLine is replaced before lone \n and \r, so a CR LF
            // pair yields one \line, not two.
            Message = Message.Replace("\\", "\\\\");
            Message = Message.Replace("{", "\\{");
            Message = Message.Replace("}", "\\}");
            Message = Message.Replace(Environment.NewLine, "\\line ");
            Message = Message.Replace("\n", "\\line ");
            Message = Message.Replace("\r", "\\line ");

            // Each flag records whether its style is on, so the next toggle code emits the
            // matching on or off word; colour and highlight are tracked but produce no output.
            bool bold = false;
            bool italic = false;
            bool underline = false;
            bool color = false;
            bool highlight = false;

            StringBuilder tmp = new StringBuilder();
            foreach (char chr in Message.ToCharArray())
            {
                switch ((int)chr)
                {
                    // Code 2 toggles bold, 29 italic and 31 underline; e.g. a word between two 2s
                    // becomes "\b1 word\b0 ".
                    case 2: bold = !bold; tmp.AppendFormat("\\b{0} ", bold ? "1" : "0"); break;
                    case 29: italic = !italic; tmp.AppendFormat("\\i{0} ", italic ? "1" : "0"); break;
                    case 31: underline = !underline; tmp.AppendFormat("\\ul{0} ", underline ? "1" : "0"); break;
                    case 30: color = !color; break;
                    case 17: highlight = !highlight; break;
                    // Code 15 resets everything: colour goes back to index 1 (DefaultColour) and
                    // each active style is switched off.
                    case 15:
                        {
                            tmp.Append("\\cf1 ");
                            if (bold) { bold = false; tmp.Append("\\b0 "); }
                            if (italic) { italic = false; tmp.Append("\\i0 "); }
                            if (underline) { underline = false; tmp.Append("\\ul0 "); }
                            if (color) { color = false; }
                            if (highlight) { highlight = false; }
                            break;
                        }
                    // RTF text is ANSI, so other letters go as \u escapes, with "?" for readers
                    // without Unicode.
                    default: if (chr > 127) tmp.AppendFormat("\\u{0}?", (short)chr); else tmp.Append(chr); break;
                }
            }
            // Code 3 and its digits pass through the loop unchanged, so colour codes are resolved
            // here on the built text.
            Message = tmp.ToString();

            // The form with a comma is replaced first, whole match included, so its second number
            // is dropped; run the other way round, the shorter pattern would leave ",MM" in the
            // text. Codes shift by 2 because table index 0 is RTF's auto colour and index 1 is
            // DefaultColour: code 4 becomes \cf6, which is Red.
            Message = Regex.Replace(Message, (char)03 + "([0-9]{1,2}),([0-9]{1,2})", delegate (Match m) { return string.Format("\\cf{0} ", int.Parse(m.Groups[1].Value) + 2); });
            Message = Regex.Replace(Message, (char)03 + "([0-9]{1,2})", delegate (Match m) { return string.Format("\\cf{0} ", int.Parse(m.Groups[1].Value) + 2); });

            // A code 3 left with no digits after both passes resets the colour to DefaultColour.
            Message = Message.Replace("" + (char)03, "\\cf1 ");

            // Order matters: each entry's trailing number is its RTF colour index, so code N
            // selects entry N+2, and codes 0 to 15 land on White through LightGray.
            List<Color> colors = new List<Color>();
            colors.Add(DefaultColour);	// 1
            colors.Add(Color.White);	// 2
            colors.Add(Color.Black);	// 3
            colors.Add(Color.Blue);		// 4
            colors.Add(Color.Green);	// 5
            colors.Add(Color.Red);		// 6
            colors.Add(Color.Brown);	// 7
            colors.Add(Color.Purple);	// 8
            colors.Add(Color.Orange);	// 9
            colors.Add(Color.Yellow);	// 10
            colors.Add(Color.LightGreen);// 11
            colors.Add(Color.Cyan);		// 12
            colors.Add(Color.LightCyan);	// 13
            colors.Add(Color.LightBlue);	// 14
            colors.Add(Color.Pink);		// 15
            colors.Add(Color.Gray);		// 16
            colors.Add(Color.LightGray);	// 17

            // DefaultFont may be null when the theme has no font. The font table then holds an
            // empty name. No blanks around its braces: Mono's RTF reader refuses them.
            string mark_start = string.Concat("{\\rtf1\\ansi", Environment.NewLine);
            // Braces are doubled because this is a format string; a font named Arial gives
            // {\fonttbl{\f0 Arial;}}.
            string mark_font = string.Format("{{\\fonttbl{{\\f0 {0};}}}}", DefaultFont) + Environment.NewLine;
            string mark_colors = "{\\colortbl;";
            foreach (Color col in colors)
            {
                // Each colour becomes \redR\greenG\blueB; e.g. Red gives \red255\green0\blue0.
                mark_colors += string.Format("\\red{0}\\green{1}\\blue{2};", col.R, col.G, col.B);
            }
            // Text starts in colour 1, DefaultColour, until a code changes it.
            mark_colors += "}" + Environment.NewLine + "\\cf1 ";
            string mark_end = Environment.NewLine + "}";

            return string.Format("{0}{1}{2}{3}{4}", mark_start, mark_font, mark_colors, Message, mark_end);
        }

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
            this.panelCommand = new System.Windows.Forms.Panel();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.cmbDestination = new System.Windows.Forms.ComboBox();
            this.lblCommand = new System.Windows.Forms.Label();
            this.rtbMessages = new TheBlackRoom.WinForms.Controls.ExtendedRichTextBox();
            this.tsMessages = new TheBlackRoom.WinForms.Controls.ExtendedToolStrip();
            this.tsbClearMessages = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbZoomIn = new System.Windows.Forms.ToolStripButton();
            this.tsbZoomOut = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbCopyMessages = new System.Windows.Forms.ToolStripButton();
            this.tsConnection = new TheBlackRoom.WinForms.Controls.ExtendedToolStrip();
            this.tsbConnect = new System.Windows.Forms.ToolStripButton();
            this.tsbDisconnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbUserName = new System.Windows.Forms.ToolStripButton();
            this.gwContent.SuspendLayout();
            this.panelCommand.SuspendLayout();
            this.tsMessages.SuspendLayout();
            this.tsConnection.SuspendLayout();
            this.SuspendLayout();
            // 
            // gwContent
            // 
            this.gwContent.Controls.Add(this.rtbMessages);
            this.gwContent.Controls.Add(this.tsMessages);
            this.gwContent.Controls.Add(this.tsConnection);
            this.gwContent.Size = new System.Drawing.Size(332, 194);
            // 
            // panelCommand
            // 
            this.panelCommand.Controls.Add(this.txtMessage);
            this.panelCommand.Controls.Add(this.cmbDestination);
            this.panelCommand.Controls.Add(this.lblCommand);
            this.panelCommand.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelCommand.Location = new System.Drawing.Point(0, 219);
            this.panelCommand.Margin = new System.Windows.Forms.Padding(2);
            this.panelCommand.Name = "panelCommand";
            this.panelCommand.Size = new System.Drawing.Size(332, 21);
            this.panelCommand.TabIndex = 32;
            // 
            // txtMessage
            // 
            this.txtMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMessage.Location = new System.Drawing.Point(68, 0);
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.Size = new System.Drawing.Size(162, 20);
            this.txtMessage.TabIndex = 30;
            this.txtMessage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMessage_KeyDown);
            // 
            // cmbDestination
            // 
            this.cmbDestination.Dock = System.Windows.Forms.DockStyle.Right;
            this.cmbDestination.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDestination.FormattingEnabled = true;
            this.cmbDestination.Location = new System.Drawing.Point(230, 0);
            this.cmbDestination.Margin = new System.Windows.Forms.Padding(2);
            this.cmbDestination.Name = "cmbDestination";
            this.cmbDestination.Size = new System.Drawing.Size(102, 21);
            this.cmbDestination.TabIndex = 32;
            // 
            // lblCommand
            // 
            this.lblCommand.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblCommand.Location = new System.Drawing.Point(0, 0);
            this.lblCommand.Name = "lblCommand";
            this.lblCommand.Size = new System.Drawing.Size(68, 21);
            this.lblCommand.TabIndex = 31;
            this.lblCommand.Text = "Message:";
            this.lblCommand.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rtbMessages
            // 
            this.rtbMessages.AutoWordSelection = true;
            this.rtbMessages.BackColor = System.Drawing.Color.White;
            this.rtbMessages.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbMessages.HideSelection = false;
            this.rtbMessages.Location = new System.Drawing.Point(0, 50);
            this.rtbMessages.Name = "rtbMessages";
            this.rtbMessages.ReadOnly = true;
            this.rtbMessages.ShortcutsEnabled = false;
            this.rtbMessages.Size = new System.Drawing.Size(332, 144);
            this.rtbMessages.TabIndex = 34;
            this.rtbMessages.Text = "";
            this.rtbMessages.ContentsResized += new System.Windows.Forms.ContentsResizedEventHandler(this.rtbMessages_ContentsResized);
            this.rtbMessages.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.rtbMessages_LinkClicked);
            // 
            // tsMessages
            // 
            this.tsMessages.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMessages.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbClearMessages,
            this.toolStripSeparator2,
            this.tsbZoomIn,
            this.tsbZoomOut,
            this.toolStripSeparator1,
            this.tsbCopyMessages});
            this.tsMessages.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.tsMessages.Location = new System.Drawing.Point(0, 25);
            this.tsMessages.Name = "tsMessages";
            this.tsMessages.Padding = new System.Windows.Forms.Padding(1);
            this.tsMessages.Size = new System.Drawing.Size(332, 25);
            this.tsMessages.TabIndex = 35;
            this.tsMessages.Text = "tsMessages";
            // 
            // tsbClearMessages
            // 
            this.tsbClearMessages.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbClearMessages.Image = global::CrossfireClientPluginIRC.Properties.Resources.ClearCollection_16x;
            this.tsbClearMessages.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbClearMessages.Name = "tsbClearMessages";
            this.tsbClearMessages.Size = new System.Drawing.Size(23, 20);
            this.tsbClearMessages.Text = "Clear Messages";
            this.tsbClearMessages.Click += new System.EventHandler(this.tsbClearMessages_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 23);
            // 
            // tsbZoomIn
            // 
            this.tsbZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbZoomIn.Image = global::CrossfireClientPluginIRC.Properties.Resources.IncreaseFontSize_16x;
            this.tsbZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbZoomIn.Name = "tsbZoomIn";
            this.tsbZoomIn.Size = new System.Drawing.Size(23, 20);
            this.tsbZoomIn.Text = "Increase Font Size";
            this.tsbZoomIn.Click += new System.EventHandler(this.tsbZoomIn_Click);
            // 
            // tsbZoomOut
            // 
            this.tsbZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbZoomOut.Image = global::CrossfireClientPluginIRC.Properties.Resources.DecreaseFontSize_16x;
            this.tsbZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbZoomOut.Name = "tsbZoomOut";
            this.tsbZoomOut.Size = new System.Drawing.Size(23, 20);
            this.tsbZoomOut.Text = "Decrease Font Size";
            this.tsbZoomOut.Click += new System.EventHandler(this.tsbZoomOut_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
            // 
            // tsbCopyMessages
            // 
            this.tsbCopyMessages.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCopyMessages.Image = global::CrossfireClientPluginIRC.Properties.Resources.Copy_16x;
            this.tsbCopyMessages.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCopyMessages.Name = "tsbCopyMessages";
            this.tsbCopyMessages.Size = new System.Drawing.Size(23, 20);
            this.tsbCopyMessages.Text = "Copy to Clipboard";
            this.tsbCopyMessages.Click += new System.EventHandler(this.tsbCopyMessages_Click);
            // 
            // tsConnection
            // 
            this.tsConnection.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsConnection.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbConnect,
            this.tsbDisconnect,
            this.toolStripSeparator3,
            this.tsbUserName});
            this.tsConnection.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.tsConnection.Location = new System.Drawing.Point(0, 0);
            this.tsConnection.Name = "tsConnection";
            this.tsConnection.Padding = new System.Windows.Forms.Padding(1);
            this.tsConnection.Size = new System.Drawing.Size(332, 25);
            this.tsConnection.TabIndex = 36;
            this.tsConnection.Text = "extendedToolStrip1";
            // 
            // tsbConnect
            // 
            this.tsbConnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbConnect.Image = global::CrossfireClientPluginIRC.Properties.Resources.Connect_16x;
            this.tsbConnect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbConnect.Name = "tsbConnect";
            this.tsbConnect.Size = new System.Drawing.Size(23, 20);
            this.tsbConnect.Text = "Connect";
            this.tsbConnect.ToolTipText = "Connect to IRC Server";
            this.tsbConnect.Click += new System.EventHandler(this.tsbConnect_Click);
            // 
            // tsbDisconnect
            // 
            this.tsbDisconnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbDisconnect.Image = global::CrossfireClientPluginIRC.Properties.Resources.Disconnect_16x;
            this.tsbDisconnect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDisconnect.Name = "tsbDisconnect";
            this.tsbDisconnect.Size = new System.Drawing.Size(23, 20);
            this.tsbDisconnect.Text = "Disconnect";
            this.tsbDisconnect.ToolTipText = "Disconnect from IRC Server";
            this.tsbDisconnect.Click += new System.EventHandler(this.tsbDisconnect_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 23);
            // 
            // tsbUserName
            // 
            this.tsbUserName.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbUserName.Image = global::CrossfireClientPluginIRC.Properties.Resources.CodeReview_16x;
            this.tsbUserName.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUserName.Name = "tsbUserName";
            this.tsbUserName.Size = new System.Drawing.Size(23, 20);
            this.tsbUserName.Text = "User Name";
            this.tsbUserName.Click += new System.EventHandler(this.tsbUserName_Click);
            // 
            // GamePanelIRCChat
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(332, 240);
            this.Controls.Add(this.panelCommand);
            this.HideOnClose = true;
            this.InitialState = Crossfire.GamePanels.GamePanelBase.InitialStates.Hidden;
            this.Name = "GamePanelIRCChat";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Float;
            this.Text = "IRC Chat";
            this.Controls.SetChildIndex(this.panelCommand, 0);
            this.Controls.SetChildIndex(this.gwContent, 0);
            this.gwContent.ResumeLayout(false);
            this.gwContent.PerformLayout();
            this.panelCommand.ResumeLayout(false);
            this.panelCommand.PerformLayout();
            this.tsMessages.ResumeLayout(false);
            this.tsMessages.PerformLayout();
            this.tsConnection.ResumeLayout(false);
            this.tsConnection.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelCommand;
        private System.Windows.Forms.TextBox txtMessage;
        private System.Windows.Forms.Label lblCommand;
        /// <summary>
        /// Read-only view whose content changes only through AddIRCMessage and ClearIRCMessages.
        /// </summary>
        private ExtendedRichTextBox rtbMessages;
        private ExtendedToolStrip tsMessages;
        private System.Windows.Forms.ToolStripButton tsbClearMessages;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbZoomIn;
        private System.Windows.Forms.ToolStripButton tsbZoomOut;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbCopyMessages;
        private ExtendedToolStrip tsConnection;
        private System.Windows.Forms.ToolStripButton tsbConnect;
        private System.Windows.Forms.ToolStripButton tsbDisconnect;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsbUserName;
        /// <summary>
        /// Holds the joined channel and the nicks seen on it; its selection is where SendIRCMessage
        /// sends.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbDestination;
    }
}
