/*
 * Shows game messages in a rich text box and, when the command area is visible, takes typed
 * commands for the game instance. Each message from the instance's MessageManager is filtered,
 * coloured from the theme, optionally prefixed with its type and a timestamp, turned into RTF, and
 * then appended to the box, shown in a popup, or both. Appends are grouped into bursts: the first
 * append of a burst saves the selection and scroll and turns redraw off, and a one-shot timer
 * later calls StopAppendTimer to put them back. Any code that clears, zooms or scrolls the box
 * calls StopAppendTimer first. The command line keeps a history, completes words on Tab, and has a
 * repeat count that the primary panel adds to outgoing commands.
 */
using Crossfire.Managers;
using Crossfire.Utility;
using Crossfire.Utility.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using TheBlackRoom.System.Extensions;
using TheBlackRoom.WinForms.Extensions;
using TheBlackRoom.WinForms.Helpers.RichTextBoxHelpers;
using DockStateWF = WeifenLuo.WinFormsUI.Docking.DockState;
using Common.Settings;
using CrossfireData;

namespace Crossfire.GamePanels.MessagePanel
{
    /// <summary>
    /// Subclasses can override PrimaryMessagePanel to take on command duties and per-type message
    /// routing, and RequestMessageFilterSettingsPage to supply a different filter page. The base
    /// class returns false for both flags.
    /// </summary>
    public class GamePanelMessageBase : GamePanel, IGamePanelCommand
    {
        /// <summary>
        /// Words registered as local commands on every game instance this panel is added to.
        /// LocalCommandHandler switches on them, and the Enter handler checks the history word so
        /// that it is never stored in MessageHistory.
        /// </summary>
        private const String LocalCommand_ClearMessages = "clearinfo";
        private const String LocalCommand_History = "history";
        private const String LocalCommand_SetRepeat = "setrepeat";
        private const String LocalCommand_AddRepeat = "addrepeat";

        /// <summary>
        /// Bounds used by the zoom buttons. Each button checks the limit before it steps, so
        /// stepping from 1.0 reaches 2.0 and 0.6 exactly and then stops.
        /// </summary>
        private const float MinZoom = 0.6F;
        private const float MaxZoom = 2.0F;
        private const float ZoomStep = 0.2F;

        /// <summary>
        /// Upper size of MessageHistory. When an add pushes the count to 51, entry 0, the oldest,
        /// is removed.
        /// </summary>
        private const int MaxHistoryMessages = 50;
        /// <summary>
        /// Stays false until Settings_SettingsChanged has applied a stored zoom to the box. Until
        /// then rtbMessages_ContentsResized does not copy the box's zoom into the setting.
        /// </summary>
        private bool _SetInitialZoom = false;
        /// <summary>
        /// True only while Settings_SettingsChanged assigns rtbMessages.ZoomFactor, so the
        /// ContentsResized event raised by that assignment is ignored.
        /// </summary>
        private bool _SettingZoomViaProperty = false;
        /// <summary>
        /// Held by InternalAppendRtf and StopAppendTimer around every read and write of
        /// _appendTimer and the saved selection and scroll fields below.
        /// </summary>
        private object _appendTimerLock = new Object();
        /// <summary>
        /// Selection and scroll state recorded at the start of a burst. StopAppendTimer restores
        /// it, and InternalAppendRtf shifts it when old lines are trimmed.
        /// </summary>
        private int _selectionStart = 0;
        private int _selectionLength = 0;
        private Point _scrollPosition = new Point( 0, 0 );
        private bool _scrollToEnd = false;

        /// <summary>
        /// Non-null exactly while a burst is open. rtbMessages_Resize reads it to decide whether to
        /// scroll.
        /// </summary>
        private System.Threading.Timer _appendTimer = null;
        private const int _appendTimerInterval = 25;

        /// <summary>
        /// Settings pages handed over by the settings and theme managers. They are null until the
        /// matching Adding event and are set back to null on Removing.
        /// </summary>
        private GameSettingsMessagePanel gsMessagePanel;
        private GameSettingsMessageFilterBase gsMessageFilter;
        private GameSettingsMessagesTheme gsThemeMessages;

		/// <summary>
		/// Commands typed into this panel's box, oldest first, with no two equal entries in a row.
		/// </summary>
		public List<String> MessageHistory { get; } = new List<String>();
        /// <summary>
        /// Ranges from 0 to MessageHistory.Count, and Count means past the newest entry with an
        /// empty box. It is -1 before the first command is entered; pressing Down from there moves
        /// it to 0, which clears the box while the history is still empty.
        /// </summary>
        public int _MessageHistoryIndex = -1;

        /// <summary>
        /// First words of the server command strings, sorted and distinct. The list is rebuilt each
        /// time a game instance is added and is combined with the local commands for Tab
        /// completion.
        /// </summary>
        private List<String> _AvailableCommands = new List<String>();

        /// <summary>
        /// InitializeComponent must run first, because the handlers below attach to controls that
        /// it creates. Handlers set up in the designer (KeyDown, ContentsResized and others) are
        /// wired inside that call.
        /// </summary>
        public GamePanelMessageBase() : base()
        {
            InitializeComponent();

            // These three events deliver the game instance, the settings pages and the theme
            // pages. No message can be formatted until both the settings pages and the theme pages
            // have arrived.
            GameInstanceChanged += GamePanel_GameInstanceChanged;
            SettingsManagerChanged += GamePanel_SettingsManagerChanged;
            ThemeManagerChanged += GamePanelMessageBase_ThemeManagerChanged;

            rtbMessages.MouseWheel += rtbMessages_MouseWheel;
            rtbMessages.Resize += rtbMessages_Resize;
            udNrof.MouseWheel += UdNrof_MouseWheel;
            udNrof.MouseDoubleClick += UdNrof_MouseDoubleClick;
            udNrof.KeyDown += UdNrof_KeyDown;

            RegisterToolbar( tsMessages, true, "MessagesToolbar" );
        }

        /// <summary>
        /// Adding and Removing mirror each other. Both the local commands and the message handler
        /// are tied to the instance, so a panel that is removed stops receiving messages and
        /// command callbacks from it.
        /// </summary>
        private void GamePanel_GameInstanceChanged( object sender, InstanceChangedEventArgs<Crossfire.GameInstance> e )
        {
            switch ( e.Type )
            {
                case ChangeTypes.Adding:
                    e.Instance.MessageManager.Message += MessageManager_Message;
                    e.Instance.UserCommandManager.RegisterLocalCommand( LocalCommand_ClearMessages, LocalCommandHandler, "Clears the message panel" );
                    e.Instance.UserCommandManager.RegisterLocalCommand( LocalCommand_History, LocalCommandHandler, "Show previous commands" );
                    e.Instance.UserCommandManager.RegisterLocalCommand( LocalCommand_SetRepeat, LocalCommandHandler, "Sets the command repeat to the given value" );
                    e.Instance.UserCommandManager.RegisterLocalCommand( LocalCommand_AddRepeat, LocalCommandHandler, "Adds the digit to the repeat value" );
                    e.Instance.UserCommandManager.OnUserCommand += UserCommandManager_OnUserCommand;
                    // Only a primary panel can become the command panel, and only when no other
                    // panel has already claimed it, so the first primary panel added keeps the
                    // role.
                    if ( ( PrimaryMessagePanel ) && ( e.Instance.CommandPanel == null ) )
                    {
                        e.Instance.CommandPanel = this;
                    }
                    // Only the first space-separated word of each command string is kept. For
                    // example, "apply" and "apply item" both yield "apply", which appears once
                    // after Distinct.
                    _AvailableCommands = GameDataLoader.GameData.Commands
                                                            .Select( x => x.CommandString.Split( ' ' ) )
                                                            .Where( x => ( x != null && x.Length > 0 ) )
                                                            .Select( x => x[0].Trim() )
                                                            .OrderBy( x => x )
                                                            .Distinct()
                                                            .ToList();
                    break;
                case ChangeTypes.Removing:
                    e.Instance.MessageManager.Message -= MessageManager_Message;
                    e.Instance.UserCommandManager.UnregisterLocalCommand( LocalCommand_ClearMessages );
                    e.Instance.UserCommandManager.UnregisterLocalCommand( LocalCommand_History );
                    e.Instance.UserCommandManager.UnregisterLocalCommand( LocalCommand_SetRepeat );
                    e.Instance.UserCommandManager.UnregisterLocalCommand( LocalCommand_AddRepeat );
                    e.Instance.UserCommandManager.OnUserCommand -= UserCommandManager_OnUserCommand;
                    // The instance's CommandPanel is cleared only when this panel holds it, so
                    // removing a secondary panel leaves the primary panel's claim in place.
                    if ( e.Instance.CommandPanel == this )
                    {
                        e.Instance.CommandPanel = null;
                    }
                    break;
            }
        }

        public override Image ToolMenuImage
        {
            get { return Properties.Resources.Message; }
        }

        public override ToolStripItemDisplayStyle ToolBarDisplayStyle
        {
            get { return ToolStripItemDisplayStyle.ImageAndText; }
        }

        /// <summary>
        /// Exposes the command text box and the repeat box to the base panel's keyboard handling.
        /// </summary>
        public override IEnumerable<Control> DefaultKeyboardHandling
        {
            get
            {
                return new Control[]
                    {
                        txtMessage,
                        udNrof,
                    };
            }
        }

        /// <summary>
        /// The message text takes its font name from gsThemeWindow each time a message is formatted
        /// to RTF, and ApplyThemeFont lists the command controls separately.
        /// </summary>
        protected override bool AutoSetInterfaceFont
        {
            get { return false; }
        }

        /// <summary>
        /// gsMessageFilter can be null when the filter page request returns nothing, so this array
        /// can contain a null entry.
        /// </summary>
        protected override IEnumerable<SettingsPage> SettingsPages
        {
            get
            {
                return new SettingsPage[] { gsMessagePanel, gsMessageFilter };
            }
        }

        protected override IEnumerable<SettingsPage> ThemePages
        {
            get
            {
                return new SettingsPage[] { gsThemeMessages };
            }
        }

        /// <summary>
        /// Returns a new page object on every read.
        /// </summary>
        protected override ToolbarSettingsPage CustomToolbarSettingsPage
        {
            get { return new MessagesToolbarSettingsPage(); }
        }

        /// <summary>
        /// The designer creates panelCommand hidden, so the command line appears only where a
        /// subclass sets this to true.
        /// </summary>
        protected bool ShowCommandArea
        {
            get { return ( panelCommand.Visible ); }
            set { panelCommand.Visible = value; }
        }

        /// <summary>
        /// When false, the panel sends every message to itself and skips the per-type location
        /// settings. It also ignores history, setrepeat and addrepeat, does not apply the repeat
        /// count, and never claims CommandPanel.
        /// </summary>
        protected virtual bool PrimaryMessagePanel
        {
            get { return ( false ); }
        }

        protected virtual bool PrimaryCommandPanel
        {
            get { return ( false ); }
        }

        /// <summary>
        /// Builds the message text on the thread that raised the event and sends only the changes
        /// to the box and the popup to the UI thread. Reads gsMessagePanel, gsThemeMessages and
        /// gsThemeWindow without null checks, so it relies on those pages being present.
        /// </summary>
        private void MessageManager_Message( object sender, CrossfireCore.Managers.MessageManagement.MessageInfo e )
        {
            // A null filter page lets every message through. Otherwise any type whose filter value
            // is not Show is dropped before it costs any formatting.
            if ( gsMessageFilter != null && gsMessageFilter.GetFilterType( e.MessageType ) != GameSettingsMessageFilterBase.FilterType.Show )
            {
                return;
            }

            Color rtfMessageColour;
            // Maps the server's draw-info colour to the matching theme colour. Any value not
            // listed falls back to the theme's NDI_Black.
            switch ( e.Colour )
            {
                case CrossfireCore.ServerConfig.NewClient.NewDrawInfo.Black: rtfMessageColour = gsThemeMessages.NDI_Black; break;
                case CrossfireCore.ServerConfig.NewClient.NewDrawInfo.White: rtfMessageColour = gsThemeMessages.NDI_White; break;
                case CrossfireCore.ServerConfig.NewClient.NewDrawInfo.Navy: rtfMessageColour = gsThemeMessages.NDI_Navy; break;
                case CrossfireCore.ServerConfig.NewClient.NewDrawInfo.Red: rtfMessageColour = gsThemeMessages.NDI_Red; break;
                case CrossfireCore.ServerConfig.NewClient.NewDrawInfo.Orange: rtfMessageColour = gsThemeMessages.NDI_Orange; break;
                case CrossfireCore.ServerConfig.NewClient.NewDrawInfo.Blue: rtfMessageColour = gsThemeMessages.NDI_Blue; break;
                case CrossfireCore.ServerConfig.NewClient.NewDrawInfo.DarkOrange: rtfMessageColour = gsThemeMessages.NDI_DarkOrange; break;
                case CrossfireCore.ServerConfig.NewClient.NewDrawInfo.Green: rtfMessageColour = gsThemeMessages.NDI_Green; break;
                case CrossfireCore.ServerConfig.NewClient.NewDrawInfo.LightGreen: rtfMessageColour = gsThemeMessages.NDI_LightGreen; break;
                case CrossfireCore.ServerConfig.NewClient.NewDrawInfo.Grey: rtfMessageColour = gsThemeMessages.NDI_Grey; break;
                case CrossfireCore.ServerConfig.NewClient.NewDrawInfo.Brown: rtfMessageColour = gsThemeMessages.NDI_Brown; break;
                case CrossfireCore.ServerConfig.NewClient.NewDrawInfo.Gold: rtfMessageColour = gsThemeMessages.NDI_Gold; break;
                case CrossfireCore.ServerConfig.NewClient.NewDrawInfo.Tan: rtfMessageColour = gsThemeMessages.NDI_Tan; break;
                default: rtfMessageColour = gsThemeMessages.NDI_Black; break;
            }

            // With highlighting on, client messages are recoloured by subtype: info, error and
            // connection messages turn red, local-command messages blue and debug messages grey.
            // Other subtypes keep the colour mapped above.
            if ( ( e.MessageType == CrossfireCore.ServerConfig.NewClient.MsgTypes.Client ) && ( gsMessagePanel.HighlightClientMessages ) )
            {
                switch ( (CrossfireCore.ServerConfig.NewClient.MsgSubTypeClient)e.SubType )
                {
                    case CrossfireCore.ServerConfig.NewClient.MsgSubTypeClient.Info:
                    case CrossfireCore.ServerConfig.NewClient.MsgSubTypeClient.Error:
                    case CrossfireCore.ServerConfig.NewClient.MsgSubTypeClient.Connection:
                        /* Crossfire Messages - Red */
                        rtfMessageColour = gsThemeMessages.NDI_Red;
                        break;
                    case CrossfireCore.ServerConfig.NewClient.MsgSubTypeClient.LocalCommand:
                        /* Client Messages - Blue */
                        rtfMessageColour = gsThemeMessages.NDI_Blue;
                        break;
                    case CrossfireCore.ServerConfig.NewClient.MsgSubTypeClient.Debug:
                        rtfMessageColour = gsThemeMessages.NDI_Grey;
                        break;
                    default:
                        break;
                }
            }

            string msg = e.Message;
            // Passed to the popup alongside the message. It holds the type description unless the
            // message is a direction sign.
            String additionalInformation = e.MessageType.GetDescription();
            // The timestamp is added after the type prefix, so it ends up in front of it. For
            // example, with every option on, "hello" becomes "12:34:56 [Type:Sub] hello". The time
            // is the local clock at formatting time.
            if ( gsMessagePanel.ShowMessageTypes )
            {
                if ( gsMessagePanel.ShowMessageSubTypes )
                {
                    msg = String.Format( "[{0}:{1}] {2}", e.MessageType.GetDescription(), CrossfireCore.Managers.MessageManagement.MessageManager.GetMessageSubType( e.MessageType, e.SubType ), msg );
                }
                else
                {
                    msg = String.Format( "[{0}] {1}", e.MessageType.GetDescription(), msg );
                }
            }
            if ( gsMessagePanel.ShowTimeStamps )
            {
                msg = String.Format( "{0} {1}", DateTime.Now.ToString( "HH:mm:ss" ), msg );
            }

            // The font name is null when the window theme has no font, and that null is passed on
            // to FormatToRtf.
            string rtfMessage = msg.FormatToRtf( rtfMessageColour, gsThemeWindow.Font?.Name );

            // MessageLocations is tested as flags below, so a location setting can route one
            // message to the panel, the popup, both or neither.
            MessageLocations loc = MessageLocations.MessagesPanel;
            if ( PrimaryMessagePanel )
            {
                switch ( e.MessageType )
                {
                    case CrossfireCore.ServerConfig.NewClient.MsgTypes.Book: loc = gsMessagePanel.MessageLocationBooks; break;
                    case CrossfireCore.ServerConfig.NewClient.MsgTypes.Card: loc = gsMessagePanel.MessageLocationCards; break;
                    case CrossfireCore.ServerConfig.NewClient.MsgTypes.Paper: loc = gsMessagePanel.MessageLocationPaper; break;
                    case CrossfireCore.ServerConfig.NewClient.MsgTypes.Monument: loc = gsMessagePanel.MessageLocationMonuments; break;
                    // Only the four ordinary sign subtypes follow the signs setting and are
                    // labelled "Signs". Magic mouth messages and any other sign subtype stay in
                    // the messages panel.
                    case CrossfireCore.ServerConfig.NewClient.MsgTypes.Sign:
                        switch ( (CrossfireCore.ServerConfig.NewClient.MsgSubTypeSign)e.SubType )
                        {
                            case CrossfireCore.ServerConfig.NewClient.MsgSubTypeSign.Basic:
                            case CrossfireCore.ServerConfig.NewClient.MsgSubTypeSign.DirLeft:
                            case CrossfireCore.ServerConfig.NewClient.MsgSubTypeSign.DirRight:
                            case CrossfireCore.ServerConfig.NewClient.MsgSubTypeSign.DirBoth:
                                loc = gsMessagePanel.MessageLocationSigns;
                                additionalInformation = "Signs";
                                break;
                            case CrossfireCore.ServerConfig.NewClient.MsgSubTypeSign.MagicMouth:
                            default:
                                break;
                        }
                        break;
                    default: break;
                }
            }

            if ( loc.HasFlag( MessageLocations.MessagesPanel ) )
            {
                InternalAppendRtf( rtfMessage );
            }
            if ( loc.HasFlag( MessageLocations.PopupMessage ) )
            {
                // The popup gets the raw e.Message, without the type prefix or timestamp that the
                // panel copy received, and it is created on the UI thread.
                rtfMessage = e.Message.FormatToRtf( rtfMessageColour, gsThemeWindow.Font?.Name );
                this.UIThread( () => 
                    {
                        FormFormattedMessageBox.ShowRtf( this, gsMessagePanel.PopupMessageSize, rtfMessage, additionalInformation );                        
                    }
                );
            }
        }

        /// <summary>
        /// Called for every message routed to this panel. Each call either starts a burst or
        /// extends one, appends the message after a newline, and trims lines beyond
        /// MaximumMessageLines while keeping the saved view in step.
        /// </summary>
        private void InternalAppendRtf( string rtfMessage )
        {
            // Marshals onto the control's thread and serialises with StopAppendTimer through
            // _appendTimerLock, so a burst of messages and the timer callback never touch the text
            // box at the same time.
            rtbMessages.UIThread( () =>
                {
                    lock ( _appendTimerLock )
                    {
                        // The first message of a burst records the user's selection and scroll
                        // position and turns off redraw; later messages in the same burst reuse
                        // that saved state, so it reflects what the user saw before any text was
                        // added.
                        if ( _appendTimer == null )
                        {
                            _selectionStart = rtbMessages.SelectionStart;
                            _selectionLength = rtbMessages.SelectionLength;
                            _scrollPosition = rtbMessages.GetScrollPosition();
                            // Decided once per burst: if the view was at the bottom before the
                            // first append, it is scrolled to the end when the burst finishes;
                            // otherwise the saved position is put back.
                            _scrollToEnd = ( ( gsMessagePanel.AlwaysScrollToEnd ) || ( rtbMessages.GetScrollPositionIsBottom() ) );

                            rtbMessages.DisableRedraw();
                            // One-shot timer (period -1). It fires 25 ms after the last append, so
                            // a burst of messages costs a single repaint.
                            _appendTimer = new System.Threading.Timer( AppendTimer_Complete, null, _appendTimerInterval, -1 );
                        }
                        else
                        {
                            // Each further message pushes the deadline back another 25 ms, so
                            // redraw stays off until messages stop arriving for one whole
                            // interval.
                            _appendTimer.Change( _appendTimerInterval, -1 );
                        }

                        // Appending through SelectedRtf at the end keeps the RTF formatting of
                        // each message. The newline is inserted only when the box already holds
                        // text, so the box never starts with an empty line.
                        rtbMessages.Select( rtbMessages.TextLength, 0 );
                        if ( rtbMessages.TextLength > 0 )
                        {
                            rtbMessages.AppendText( "\n" );
                            rtbMessages.Select( rtbMessages.TextLength, 0 );
                        }
                        try
                        {
                            // An ArgumentException from malformed RTF is swallowed, so that
                            // message is dropped and the panel keeps running.
                            rtbMessages.SelectedRtf = rtfMessage;
                        }
                        catch ( ArgumentException)
                        {
                        }

                        // A MaximumMessageLines of 0 or less means no cap. Example: with a cap of
                        // 500 and 503 lines, the first 3 lines are removed, and charRemove is the
                        // index of the first character of line 3.
                        if ( ( gsMessagePanel.MaximumMessageLines > 0 ) && ( rtbMessages.Lines.Length > gsMessagePanel.MaximumMessageLines ) )
                        {
                            int linesRemove = rtbMessages.Lines.Length - gsMessagePanel.MaximumMessageLines;
                            int charRemove = rtbMessages.GetFirstCharIndexFromLine( linesRemove );

                            // The saved scroll position is restored before measuring, so
                            // scrollTopChar is the character that was at the top of the view the
                            // user was looking at, not one affected by the append.
                            rtbMessages.SetScrollPosition( _scrollPosition );
                            int scrollTopChar = rtbMessages.GetCharIndexFromPosition( _scrollPosition );
                            Point scrollTopCharPosition = rtbMessages.GetPositionFromCharIndex( scrollTopChar );
                            // Only the vertical offset of this position is used later, when the
                            // view is moved back to the top character before measuring its new
                            // place.
                            scrollTopCharPosition.X = 0;

                            bool readOnly = rtbMessages.ReadOnly;
                            // A read-only RichTextBox rejects edits made through SelectedText, so
                            // ReadOnly is lifted only for the removal and then set back to its old
                            // value.
                            rtbMessages.ReadOnly = false;
                            rtbMessages.Select( 0, charRemove );
                            rtbMessages.SelectedText = string.Empty;
                            rtbMessages.ReadOnly = readOnly;

                            // The saved selection is shifted left by the removed characters. A
                            // selection that started inside the removed part is cut to what is
                            // left, and it collapses to zero length when it lay wholly inside it.
                            // Example: start 10, length 20, charRemove 15 gives start 0, length
                            // 15.
                            if ( _selectionStart >= charRemove )
                                _selectionStart -= charRemove;
                            else
                            {
                                _selectionLength = ( _selectionStart + _selectionLength ) - charRemove;
                                _selectionStart = 0;
                                if ( _selectionLength < 0 )
                                    _selectionLength = 0;
                            }

                            // The stored scroll Y is moved so the same text stays at the top once
                            // the timer restores the view. This is skipped when the top character
                            // itself was removed.
                            if ( charRemove < scrollTopChar )
                            {
                                rtbMessages.SetScrollPosition( scrollTopCharPosition );
                                // After the removal, the character that sat at scrollTopChar is at
                                // scrollTopChar - charRemove. For example, 1200 - 300 = 900, and
                                // that character's Y becomes the scroll offset to restore.
                                Point newTopCharPosition = rtbMessages.GetPositionFromCharIndex( scrollTopChar - charRemove );
                                _scrollPosition.Y = newTopCharPosition.Y;
                            }
                        }
                    }
                }
            );
        }

        /// <summary>
        /// Runs on a thread-pool thread; StopAppendTimer marshals the real work back to the UI
        /// thread.
        /// </summary>
        private void AppendTimer_Complete( object sender )
        {
            StopAppendTimer();
        }

        /// <summary>
        /// Ends any open burst: it restores the selection and scroll, turns redraw back on and
        /// disposes the timer. It does nothing when no burst is open, which is why callers make it
        /// their first step before they change zoom, clear the text or scroll the box.
        /// </summary>
        private void StopAppendTimer()
        {
            rtbMessages.UIThread( () =>
                {
                    lock ( _appendTimerLock )
                    {
                        if ( _appendTimer != null )
                        {
                            // The selection is restored before the scroll is set, so the final
                            // view is the saved position or the bottom, and not wherever the
                            // selection call left it.
                            rtbMessages.Select( _selectionStart, _selectionLength );
                            if ( _scrollToEnd )
                            {
                                rtbMessages.ScrollToBottom();
                            }
                            else
                            {
                                rtbMessages.SetScrollPosition( _scrollPosition );
                            }
                            rtbMessages.EnableRedraw();
                            rtbMessages.Invalidate();

                            // Clearing the field ends the burst, so the next append saves fresh
                            // state. A timer callback that arrives after another caller has
                            // already ended the burst finds null and does nothing.
                            _appendTimer.Dispose();
                            _appendTimer = null;
                        }
                    }
                }
            );
        }

        /// <summary>
        /// Only the primary panel applies the repeat box, so a command picks up the count once
        /// however many message panels are open. The count is used for one command and then reset
        /// to 0. A repeat already set by the command itself takes priority.
        /// </summary>
        private void UserCommandManager_OnUserCommand( object sender, UserCommandEventArgs e )
        {
            if ( !PrimaryMessagePanel )
            {
                return;
            }

            if ( ( !e.UpdatedRepeat ) && ( udNrof.Value > 0 ) )
            {
                // The count is written into the event arguments straight away and the box is reset
                // later on the UI thread, so the command being sent still carries the count.
                e.Repeat = (int)udNrof.Value;
                udNrof.UIThread( () =>
                    {
                        udNrof.Value = 0;
                    }
                );
            }
        }

        /// <summary>
        /// Dispatches the four local commands. clearinfo acts for any panel this handler is called
        /// on, while history, setrepeat and addrepeat return at once unless this is the primary
        /// panel.
        /// </summary>
        private void LocalCommandHandler( String Command, String CommandParameters )
        {
            switch ( Command )
            {
                case LocalCommand_ClearMessages:
                    ClearClientMessages();
                    break;
                case LocalCommand_History:
                    if ( !PrimaryMessagePanel )
                    {
                        return;
                    }

                    // With no valid positive number, the whole history is shown. Example: with
                    // "history 5" and 12 entries, the first 7 are skipped.
                    IEnumerable<String> historyCopy = MessageHistory;

                    int showHistory;
                    if ( ( Int32.TryParse( CommandParameters, out showHistory ) ) && ( showHistory > 0 ) )
                    {
                        historyCopy = MessageHistory.Skip( Math.Max( 0, MessageHistory.Count() - showHistory ) );
                    }
                    foreach ( var msg in historyCopy )
                    {
                        gameInstance.MessageManager.AddClientMessage( "= " + msg, CrossfireCore.ServerConfig.NewClient.MsgSubTypeClient.LocalCommand );
                    }
                    break;
                case LocalCommand_SetRepeat:
                    if ( !PrimaryMessagePanel )
                    {
                        return;
                    }

                    int repeat;
                    // Valid values run from the box's Minimum, left at the NumericUpDown default,
                    // up to 65535. For example, "setrepeat 70000" or "setrepeat x" prints the
                    // usage line and leaves the count unchanged.
                    if ( ( !Int32.TryParse( CommandParameters, out repeat ) ) || ( repeat < udNrof.Minimum ) || ( repeat > udNrof.Maximum ) )
                    {
                        gameInstance.MessageManager.AddClientMessage( "Usage: " + Command + " <value>", CrossfireCore.ServerConfig.NewClient.MsgSubTypeClient.LocalCommand );
                    }
                    else
                    {
                        udNrof.Value = repeat;
                    }
                    break;
                case LocalCommand_AddRepeat:
                    if ( !PrimaryMessagePanel )
                    {
                        return;
                    }

                    int addRepeat;
                    // Any integer at or above Minimum is accepted here, because the value is
                    // reduced to one digit below.
                    if ( ( !Int32.TryParse( CommandParameters, out addRepeat ) ) || ( addRepeat < udNrof.Minimum ) )
                    {
                        gameInstance.MessageManager.AddClientMessage( "Usage: " + Command + " <value>", CrossfireCore.ServerConfig.NewClient.MsgSubTypeClient.LocalCommand );
                    }
                    else
                    {
                        // Only the last digit is used, so "addrepeat 23" adds 3. The digit is
                        // appended to the right of the current value: 4 then 7 gives 47.
                        addRepeat %= 10;

                        int currentValue = (int)udNrof.Value;
                        int newRepeat;
                        // Starting from zero, the digit itself becomes the value, so a 0 typed
                        // first keeps the count at 0 and no leading zero builds up.
                        if ( currentValue == 0 )
                        {
                            if ( addRepeat == 0 )
                            {
                                newRepeat = 0;
                            }
                            else
                            {
                                newRepeat = addRepeat;
                            }
                        }
                        else
                        {
                            newRepeat = ( currentValue * 10 ) + addRepeat;
                            // Keeps at most five digits before the value is clamped to the
                            // control's maximum of 65535. Example: 9999 followed by 9 gives 99999,
                            // which is clamped to 65535.
                            newRepeat %= 100000;
                            if ( newRepeat > udNrof.Maximum )
                            {
                                newRepeat = (int)udNrof.Maximum;
                            }
                        }

                        udNrof.Value = newRepeat;
                    }
                    break;
            }
        }

        /// <summary>
        /// Changes the repeat count by 1, 10, 25 or 100 per wheel notch, depending on Shift and
        /// Ctrl, and clamps the result to the box's range.
        /// </summary>
        private void UdNrof_MouseWheel( object sender, MouseEventArgs e )
        {
            NumericUpDown nud = sender as NumericUpDown;
            if ( nud == null ) return;

            // Marking the wheel event handled stops NumericUpDown from applying its own step as
            // well, so only the multiplied step is used.
            HandledMouseEventArgs hmea = e as HandledMouseEventArgs;
            if ( hmea == null ) return;
            hmea.Handled = true;

            int mult = 1;
            if ( ModifierKeys.HasFlag( Keys.Shift ) && ModifierKeys.HasFlag( Keys.Control ) )
            {
                mult = 100;
            }
            else if ( ModifierKeys.HasFlag( Keys.Control ) )
            {
                // Ctrl uses a step of 25, the value the tooltip gives. That value happens to be
                // the same as the append timer interval.
                mult = _appendTimerInterval;
            }
            else if ( ModifierKeys.HasFlag( Keys.Shift ) )
            {
                mult = 10;
            }

            // Only the sign of Delta is used, so each wheel event moves the count by a single
            // step. For example, 65500 with Shift+Ctrl and the wheel up gives min(65535, 65600) =
            // 65535.
            if ( e.Delta > 0 )
            {
                nud.Value = Math.Min( nud.Maximum, nud.Value + mult );
            }
            else if ( e.Delta < 0 )
            {
                nud.Value = Math.Max( nud.Minimum, nud.Value - mult );
            }
        }
        /// <summary>
        /// Resets the repeat count to zero, or to Minimum if Minimum is greater than zero.
        /// </summary>
        private void UdNrof_MouseDoubleClick( object sender, MouseEventArgs e )
        {
            NumericUpDown nud = sender as NumericUpDown;
            if ( nud == null ) return;

            // Controls[1] is taken to be the text area of the NumericUpDown, so a double-click
            // there resets the count, while double-clicks on the spin buttons are left alone.
            if ( nud.Controls[1].ClientRectangle.Contains( e.Location ) )
            {
                nud.Value = Math.Max( nud.Minimum, 0 );
            }
        }

        /// <summary>
        /// Escape hands the keyboard back to the game. Every other key keeps its normal
        /// NumericUpDown behaviour.
        /// </summary>
        private void UdNrof_KeyDown( object sender, KeyEventArgs e )
        {
            switch ( e.KeyCode )
            {
                case Keys.Escape:
                    gameInstance.Refocus();
                    break;
            }
        }

        /// <summary>
        /// The helper receives the scroll amount and the wheel-zoom option from the message panel
        /// settings for each wheel event.
        /// </summary>
        private void rtbMessages_MouseWheel( object sender, MouseEventArgs e )
        {
            RichTextBoxMouseWheelScrollHelper.RichTextBoxMouseWheelScroller( sender, e, gsMessagePanel.MouseWheelScrollAmount, gsMessagePanel.MouseWheelZoom );
        }

        /// <summary>
        /// Handles the command-line keys. Escape clears and leaves, Ctrl+Backspace clears, Enter
        /// sends, Up and Down walk the history, and Tab completes.
        /// </summary>
        private void txtMessage_KeyDown( object sender, KeyEventArgs e )
        {
            switch ( e.KeyCode )
            {
                case Keys.Escape:
                    txtMessage.Text = String.Empty;
                    gameInstance.Refocus();
                    break;
                // A plain Backspace returns before the suppression at the end, so the TextBox
                // deletes one character as usual.
                case Keys.Back:
                    if ( e.Modifiers.HasFlag( Keys.Control ) )
                    {
                        txtMessage.Text = String.Empty;
                    }
                    else
                    {
                        return;
                    }
                    break;
                case Keys.Enter:
                    // Blank input is neither sent nor stored, but the game still gets the focus
                    // back.
                    String command = txtMessage.Text;
                    if ( !String.IsNullOrWhiteSpace( command ) )
                    {
                        command = command.Trim();

                        if ( gsMessagePanel.LocalEcho )
                        {
                            gameInstance.MessageManager.AddClientMessage( "# " + command, CrossfireCore.ServerConfig.NewClient.MsgSubTypeClient.LocalCommand );
                        }

                        // The same command entered twice in a row is stored once, and "history"
                        // itself is never stored. The list holds at most 50 entries, dropping the
                        // oldest first.
                        if ( ( MessageHistory.Count == 0 ) || ( MessageHistory.Last() != command ) )
                        {
                            if ( command != LocalCommand_History )
                            {
                                MessageHistory.Add( command );
                                if ( MessageHistory.Count > MaxHistoryMessages )
                                {
                                    MessageHistory.RemoveAt( 0 );
                                }
                            }
                        }
                        // Points the history cursor one past the last entry. The first Up then
                        // shows the newest command, and Down at the end clears the box.
                        _MessageHistoryIndex = MessageHistory.Count;

                        // The command is echoed and stored before it is sent, so the echo appears
                        // before any reply, and a local "history" run by this send already sees
                        // the new entry.
                        gameInstance.UserCommandManager.SendUserCommand( command );
                        txtMessage.Text = String.Empty;
                    }
                    gameInstance.Refocus();
                    break;
                // Up stops at index 0, the oldest command, and puts the caret at the end of the
                // recalled text.
                case Keys.Up:
                    if ( _MessageHistoryIndex > 0 )
                    {
                        _MessageHistoryIndex--;
                        txtMessage.Text = MessageHistory[_MessageHistoryIndex];
                        txtMessage.SelectionStart = txtMessage.Text.Length;
                    }
                    break;
                // Down from the newest entry moves to Count and empties the box. At Count it does
                // nothing.
                case Keys.Down:
                    if ( _MessageHistoryIndex < MessageHistory.Count )
                    {
                        _MessageHistoryIndex++;
                        if ( _MessageHistoryIndex >= MessageHistory.Count )
                        {
                            txtMessage.Text = String.Empty;
                        }
                        else
                        {
                            txtMessage.Text = MessageHistory[_MessageHistoryIndex];
                            txtMessage.SelectionStart = txtMessage.Text.Length;
                        }
                    }
                    break;
                // A blank box leaves Tab with no effect other than suppressing the key.
                case Keys.Tab:
                    if ( !String.IsNullOrWhiteSpace( txtMessage.Text ) )
                    {
                        // Commands are matched by prefix against the server command words and the
                        // local commands, and the match is case-sensitive. A single match is
                        // completed with a trailing space; several matches, or none, are reported
                        // as client messages.
                        List<String> matchingCommands = _AvailableCommands
                                                        .Union( gameInstance.UserCommandManager.LocalCommands )
                                                        .OrderBy( x => x )
                                                        .Distinct()
                                                        .Where( x => x.StartsWith( txtMessage.Text.Trim() ) )
                                                        .ToList();
                        if ( matchingCommands.Count == 1 )
                        {
                            // The trailing space leaves the caret ready for arguments. For
                            // example, "ap" matching only "apply" becomes "apply ".
                            txtMessage.Text = matchingCommands[0] + " ";
                            txtMessage.SelectionStart = txtMessage.Text.Length;
                        }
                        else if ( matchingCommands.Count > 1 )
                        {
                            gameInstance.MessageManager.AddClientMessage( "Matching commands: " + String.Join( ",", matchingCommands ), CrossfireCore.ServerConfig.NewClient.MsgSubTypeClient.LocalCommand );
                        }
                        else
                        {
                            gameInstance.MessageManager.AddClientMessage( "No matching commands", CrossfireCore.ServerConfig.NewClient.MsgSubTypeClient.LocalCommand );
                        }
                    }
                    break;
                default:
                    return;
            }
            // Suppressing the key stops the TextBox from beeping on Enter and from acting on these
            // keys itself. Keys that are not handled return early, so normal typing still works.
            e.Handled = true;
            e.SuppressKeyPress = true;
        }

        private void txtMessage_PreviewKeyDown( object sender, PreviewKeyDownEventArgs e )
        {
            // Without IsInputKey, Tab would move the focus to the next control and never reach
            // KeyDown for completion.
            if ( ( e.KeyData == Keys.Tab ) ||
                ( e.KeyData == ( Keys.Tab | Keys.Shift ) ) )
            {
                e.IsInputKey = true;
            }
        }
        /// <summary>
        /// Closing the burst first means its saved selection and scroll are never applied later to
        /// the emptied box.
        /// </summary>
        public void ClearClientMessages()
        {
            StopAppendTimer();

            rtbMessages.UIThread( () =>
                {
                    rtbMessages.Clear();
                } );
        }

        /// <summary>
        /// A null command is ignored, while an empty one with Append false clears the box. The text
        /// is set, focused and the panel shown on the UI thread, with the caret at the end.
        /// </summary>
        public void SetCommandText( String Command, Boolean Append )
        {
            if ( Command == null )
            {
                return;
            }

            txtMessage.UIThread( () =>
                {
                    if ( Append )
                    {
                        txtMessage.Text += Command;
                    }
                    else
                    {
                        txtMessage.Text = Command;
                    }
                    txtMessage.SelectionStart = txtMessage.TextLength;
                    txtMessage.Focus();
                    Show();
                }
            );
        }

        private void tsbClearMessages_Click( object sender, EventArgs e )
        {
            ClearClientMessages();
        }

        private void tsbCopyMessages_Click( object sender, EventArgs e )
        {
            rtbMessages.CopySelectedOrAll();
        }

        private void rtbMessages_ContentsResized( object sender, ContentsResizedEventArgs e )
        {
            // Ignores ContentsResized until the stored zoom has been applied once, and while it is
            // being applied. Otherwise the box's default zoom would overwrite the saved setting,
            // and setting the zoom would feed back into itself.
            if ( !_SetInitialZoom )
            {
                return;
            }

            if ( _SettingZoomViaProperty )
            {
                return;
            }

            // The setting is written only when it differs, so the comparison in
            // Settings_SettingsChanged sees the box already at that zoom and changes nothing.
            if ( gsMessagePanel.ZoomFactor != rtbMessages.ZoomFactor )
            {
                gsMessagePanel.ZoomFactor = rtbMessages.ZoomFactor;
            }
        }

        /// <summary>
        /// Each click moves the zoom setting by 0.2, for example from 1.0 to 1.2. The box itself
        /// changes when Settings_SettingsChanged handles the new value.
        /// </summary>
        private void tsbZoomIn_Click( object sender, EventArgs e )
        {
            if ( gsMessagePanel.ZoomFactor < MaxZoom )
            {
                // Rounded to one decimal place so that float error from repeated 0.2 steps does
                // not pile up and miss the 0.6 and 2.0 limits.
                gsMessagePanel.ZoomFactor = (float)Math.Round( gsMessagePanel.ZoomFactor + ZoomStep, 1 );
            }
        }

        private void tsbZoomOut_Click( object sender, EventArgs e )
        {
            if ( gsMessagePanel.ZoomFactor > MinZoom )
            {
                gsMessagePanel.ZoomFactor = (float)Math.Round( gsMessagePanel.ZoomFactor - ZoomStep, 1 );
            }
        }

        private void lblCommand_Click( object sender, EventArgs e )
        {
            txtMessage.Focus();
        }

        /// <summary>
        /// The base panel requests the standard filter page under "messagefilter". An override may
        /// return another page, or null, which turns filtering off.
        /// </summary>
        protected virtual GameSettingsMessageFilterBase RequestMessageFilterSettingsPage( SettingsManager sm )
        {
            return ( sm.RequestSettingsPage<GameSettingsMessageFilter>( "messagefilter" ) );
        }

        private void GamePanel_SettingsManagerChanged( object sender, InstanceChangedEventArgs<SettingsManager> e )
        {
            switch ( e.Type )
            {
                case ChangeTypes.Adding:
                    // Removal assumes these pages were added earlier. The filter page may be null,
                    // and a null filter means every message is shown.
                    gsMessagePanel = e.Instance.RequestSettingsPage<GameSettingsMessagePanel>( "messagepanel" );
                    gsMessagePanel.SettingChanged += Settings_SettingsChanged;
                    gsMessageFilter = RequestMessageFilterSettingsPage( e.Instance );
                    if ( gsMessageFilter != null )
                    {
                        gsMessageFilter.SettingChanged += Settings_SettingsChanged;
                    }
                    break;
                case ChangeTypes.Removing:
                    gsMessagePanel.SettingChanged -= Settings_SettingsChanged;
                    gsMessagePanel = null;
                    if ( gsMessageFilter != null )
                    {
                        gsMessageFilter.SettingChanged -= Settings_SettingsChanged;
                    }
                    gsMessageFilter = null;

                    break;
            }
        }

        /// <summary>
        /// The theme manager supplies the page holding the message colours. It is requested under
        /// "thememessage", and MessageManager_Message uses it without a null check.
        /// </summary>
        private void GamePanelMessageBase_ThemeManagerChanged( object sender, InstanceChangedEventArgs<SettingsManager> e )
        {
            switch ( e.Type )
            {
                case ChangeTypes.Adding:
                    gsThemeMessages = e.Instance.RequestSettingsPage<GameSettingsMessagesTheme>( "thememessage" );
                    gsThemeMessages.SettingChanged += Settings_SettingsChanged;
                    break;
                case ChangeTypes.Removing:
                    gsThemeMessages.SettingChanged -= Settings_SettingsChanged;
                    gsThemeMessages = null;
                    break;
            }
        }

        /// <summary>
        /// rtbMessages takes only the theme background, because the colour of each message is fixed
        /// in its own RTF.
        /// </summary>
        protected override IEnumerable<Control> ApplyThemeBackgroundColour
        {
            get
            {
                return base.ApplyThemeBackgroundColour
                        .Concat( txtMessage )
                        .Concat( udNrof )
                        .Concat( rtbMessages );
            }
        }

        protected override IEnumerable<Control> ApplyThemeForegroundColour
        {
            get
            {
                return base.ApplyThemeForegroundColour
                        .Concat( txtMessage )
                        .Concat( udNrof );
            }
        }

        protected override IEnumerable<Control> ApplyThemeFont
        {
            get
            {
                return base.ApplyThemeFont
                        .Concat( txtMessage )
                        .Concat( udNrof );
            }
        }

        /// <summary>
        /// The context menu is themed together with the toolbar, because it is a ToolStrip as well.
        /// </summary>
        protected override IEnumerable<ToolStrip> ApplyThemeToolStrip
        {
            get
            {
                return base.ApplyThemeToolStrip
                        .Concat( tsMessages )
                        .Concat( cmsActions );
            }
        }

        /// <summary>
        /// Only changes to the message panel page are acted on here. Filter and colour settings are
        /// read again for each new message, so text already shown keeps its old colours and
        /// filtering.
        /// </summary>
        private void Settings_SettingsChanged( object sender, SettingChangedEventArgs e )
        {
            if ( sender == gsMessagePanel )
            {
                switch ( e.SettingName )
                {
                    case "ZoomFactor":
                        if ( rtbMessages.ZoomFactor != gsMessagePanel.ZoomFactor )
                        {
                            // The flag keeps rtbMessages_ContentsResized from writing this zoom
                            // back into the setting while it is being applied.
                            _SettingZoomViaProperty = true;

                            StopAppendTimer();

                            bool atBottom = rtbMessages.GetScrollPositionIsBottom();

                            // Changing the zoom moves the scroll, so a view that was at the bottom
                            // is scrolled back to the end afterwards.
                            rtbMessages.ZoomFactor = gsMessagePanel.ZoomFactor;
                            if ( atBottom )
                            {
                                rtbMessages.ScrollToBottom();
                            }
                            _SettingZoomViaProperty = false;
                            // Set only once a stored zoom has actually been applied to the box.
                            // From then on, zoom changes made in the box are saved back to the
                            // setting.
                            _SetInitialZoom = true;
                        }
                        break;
                    case "MaximumMessageLines":
                        // For example, lowering the cap to 100 while 250 lines are shown removes
                        // the first 150 lines at once and then jumps to the bottom.
                        if ( ( gsMessagePanel.MaximumMessageLines > 0 ) && ( rtbMessages.Lines.Length > gsMessagePanel.MaximumMessageLines ) )
                        {
                            StopAppendTimer();
                            // Trims at once when the cap is lowered, instead of waiting for the
                            // next message to arrive.
                            rtbMessages.RemoveLine( 0, rtbMessages.Lines.Length - gsMessagePanel.MaximumMessageLines );
                            rtbMessages.ScrollToBottom();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// A left press with no selection, or one outside the selection, falls through to normal
        /// selection handling.
        /// </summary>
        private void rtbMessages_MouseDown( object sender, MouseEventArgs e )
        {
            if ( e.Button != MouseButtons.Left ) return;
            if ( rtbMessages.SelectionLength == 0 ) return;

            int posChar = rtbMessages.GetCharIndexFromPosition( e.Location );
            // A left press inside the current selection starts a drag of the trimmed selected text
            // rather than a new selection.
            if ( ( posChar >= rtbMessages.SelectionStart ) && ( ( posChar - rtbMessages.SelectionStart ) < rtbMessages.SelectionLength ) )
            {
                // The drag offers the selected text with leading and trailing whitespace trimmed,
                // as a link drop.
                rtbMessages.DoDragDrop( rtbMessages.SelectedText.Trim(), DragDropEffects.Link );
            }
        }

        /// <summary>
        /// A clicked link is copied to the clipboard and confirmed in a message box. It is not
        /// opened.
        /// </summary>
        private void rtbMessages_LinkClicked( object sender, LinkClickedEventArgs e )
        {
            Clipboard.SetText( e.LinkText );
            MessageBox.Show( this, "Copied link to clipboard", "Crossfire DockWindow Client", MessageBoxButtons.OK, MessageBoxIcon.Information );
        }

        /// <summary>
        /// A restored layout can leave the box scrolled anywhere, so any open burst is closed first
        /// and the view is moved to the newest message.
        /// </summary>
        public override void AfterLoadLayout()
        {
            base.AfterLoadLayout();
            StopAppendTimer();
            rtbMessages.ScrollToBottom();
        }

        private void rtbMessages_Resize( object sender, EventArgs e )
        {
            // Resizing scrolls to the bottom only when no append burst is open, because during a
            // burst the timer restores the scroll itself.
            if ( _appendTimer == null )
            {
                rtbMessages.ScrollToBottom();
            }
        }

        /// <summary>
        /// The burst is closed first, so the timer cannot later put the view back to the position
        /// saved before the click.
        /// </summary>
        private void tsbScrollToBottom_Click( object sender, EventArgs e )
        {
            StopAppendTimer();
            rtbMessages.ScrollToBottom();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Controls created in InitializeComponent. rtbMessages is read-only with its shortcuts
        /// disabled, panelCommand starts hidden, and udNrof's maximum is set to 65535 with its
        /// minimum left at the default.
        /// </summary>
        private System.Windows.Forms.TextBox txtMessage;
        private System.Windows.Forms.Panel panelCommand;
        private TheBlackRoom.WinForms.Controls.ExtendedToolStrip tsMessages;
        private System.Windows.Forms.ToolStripButton tsbClearMessages;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbCopyMessages;
        private TheBlackRoom.WinForms.Controls.ExtendedRichTextBox rtbMessages;
        private System.Windows.Forms.ContextMenuStrip cmsActions;
        private System.Windows.Forms.ToolStripMenuItem copyToClipboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem clearToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbZoomIn;
        private System.Windows.Forms.ToolStripButton tsbZoomOut;
        private System.Windows.Forms.Label lblCommand;
        private System.Windows.Forms.NumericUpDown udNrof;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsbScrollToBottom;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components is the container for cmsActions and toolTip1, so disposing it frees both.
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.panelCommand = new System.Windows.Forms.Panel();
            this.udNrof = new System.Windows.Forms.NumericUpDown();
            this.lblCommand = new System.Windows.Forms.Label();
            this.tsMessages = new TheBlackRoom.WinForms.Controls.ExtendedToolStrip();
            this.tsbClearMessages = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbZoomIn = new System.Windows.Forms.ToolStripButton();
            this.tsbZoomOut = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbCopyMessages = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbScrollToBottom = new System.Windows.Forms.ToolStripButton();
            this.rtbMessages = new TheBlackRoom.WinForms.Controls.ExtendedRichTextBox();
            this.cmsActions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gwContent.SuspendLayout();
            this.panelCommand.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udNrof)).BeginInit();
            this.tsMessages.SuspendLayout();
            this.cmsActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // gwContent
            // 
            this.gwContent.Controls.Add(this.rtbMessages);
            this.gwContent.Controls.Add(this.panelCommand);
            this.gwContent.Controls.Add(this.tsMessages);
            this.gwContent.Size = new System.Drawing.Size(359, 236);
            // 
            // txtMessage
            // 
            this.txtMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMessage.Location = new System.Drawing.Point(68, 0);
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.Size = new System.Drawing.Size(191, 20);
            this.txtMessage.TabIndex = 30;
            this.txtMessage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMessage_KeyDown);
            this.txtMessage.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.txtMessage_PreviewKeyDown);
            // 
            // panelCommand
            // 
            this.panelCommand.Controls.Add(this.udNrof);
            this.panelCommand.Controls.Add(this.txtMessage);
            this.panelCommand.Controls.Add(this.lblCommand);
            this.panelCommand.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelCommand.Location = new System.Drawing.Point(33, 215);
            this.panelCommand.Margin = new System.Windows.Forms.Padding(2);
            this.panelCommand.Name = "panelCommand";
            this.panelCommand.Size = new System.Drawing.Size(326, 21);
            this.panelCommand.TabIndex = 31;
            this.panelCommand.Visible = false;
            // 
            // udNrof
            // 
            this.udNrof.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.udNrof.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.udNrof.Location = new System.Drawing.Point(259, 0);
            this.udNrof.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udNrof.Name = "udNrof";
            this.udNrof.Size = new System.Drawing.Size(67, 20);
            this.udNrof.TabIndex = 32;
            this.toolTip1.SetToolTip(this.udNrof, "MouseWheel:1  Shift-MW:10  Ctrl-MW:25  ShiftCtrl-MW:100  DblClick:Reset");
            // 
            // lblCommand
            // 
            this.lblCommand.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblCommand.Location = new System.Drawing.Point(0, 0);
            this.lblCommand.Name = "lblCommand";
            this.lblCommand.Size = new System.Drawing.Size(68, 21);
            this.lblCommand.TabIndex = 31;
            this.lblCommand.Text = "Command:";
            this.lblCommand.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCommand.Click += new System.EventHandler(this.lblCommand_Click);
            // 
            // tsMessages
            // 
            this.tsMessages.Dock = System.Windows.Forms.DockStyle.Top;
            this.tsMessages.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMessages.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbClearMessages,
            this.toolStripSeparator2,
            this.tsbZoomIn,
            this.tsbZoomOut,
            this.toolStripSeparator1,
            this.tsbCopyMessages,
            this.toolStripSeparator3,
            this.tsbScrollToBottom});
            this.tsMessages.Location = new System.Drawing.Point(0, 0);
            this.tsMessages.Name = "tsMessages";
            this.tsMessages.Padding = new System.Windows.Forms.Padding(1);
            this.tsMessages.Size = new System.Drawing.Size(326, 25);
            this.tsMessages.TabIndex = 32;
            this.tsMessages.Text = "tsMessages";
            // 
            // tsbClearMessages
            // 
            this.tsbClearMessages.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbClearMessages.Image = global::Crossfire.Properties.Resources.ClearCollection_16x;
            this.tsbClearMessages.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbClearMessages.Name = "tsbClearMessages";
            this.tsbClearMessages.Size = new System.Drawing.Size(20, 20);
            this.tsbClearMessages.Text = "Clear Messages";
            this.tsbClearMessages.ToolTipText = "Clear Message Panel";
            this.tsbClearMessages.Click += new System.EventHandler(this.tsbClearMessages_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(20, 6);
            // 
            // tsbZoomIn
            // 
            this.tsbZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbZoomIn.Image = global::Crossfire.Properties.Resources.IncreaseFontSize_16x;
            this.tsbZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbZoomIn.Name = "tsbZoomIn";
            this.tsbZoomIn.Size = new System.Drawing.Size(20, 20);
            this.tsbZoomIn.Text = "Increase Font Size";
            this.tsbZoomIn.Click += new System.EventHandler(this.tsbZoomIn_Click);
            // 
            // tsbZoomOut
            // 
            this.tsbZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbZoomOut.Image = global::Crossfire.Properties.Resources.DecreaseFontSize_16x;
            this.tsbZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbZoomOut.Name = "tsbZoomOut";
            this.tsbZoomOut.Size = new System.Drawing.Size(20, 20);
            this.tsbZoomOut.Text = "Decrease Font Size";
            this.tsbZoomOut.Click += new System.EventHandler(this.tsbZoomOut_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(20, 6);
            // 
            // tsbCopyMessages
            // 
            this.tsbCopyMessages.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCopyMessages.Image = global::Crossfire.Properties.Resources.Copy_16x;
            this.tsbCopyMessages.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCopyMessages.Name = "tsbCopyMessages";
            this.tsbCopyMessages.Size = new System.Drawing.Size(20, 20);
            this.tsbCopyMessages.Text = "Copy Messages to Clipboard";
            this.tsbCopyMessages.Click += new System.EventHandler(this.tsbCopyMessages_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(20, 6);
            // 
            // tsbScrollToBottom
            // 
            this.tsbScrollToBottom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbScrollToBottom.Image = global::Crossfire.Properties.Resources.Download_16x;
            this.tsbScrollToBottom.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbScrollToBottom.Name = "tsbScrollToBottom";
            this.tsbScrollToBottom.Size = new System.Drawing.Size(28, 20);
            this.tsbScrollToBottom.Text = "Scroll Messages To End";
            this.tsbScrollToBottom.Click += new System.EventHandler(this.tsbScrollToBottom_Click);
            // 
            // rtbMessages
            // 
            this.rtbMessages.AutoWordSelection = true;
            this.rtbMessages.BackColor = System.Drawing.Color.White;
            this.rtbMessages.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbMessages.ContextMenuStrip = this.cmsActions;
            this.rtbMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbMessages.HideSelection = false;
            this.rtbMessages.Location = new System.Drawing.Point(33, 0);
            this.rtbMessages.Name = "rtbMessages";
            this.rtbMessages.ReadOnly = true;
            this.rtbMessages.ShortcutsEnabled = false;
            this.rtbMessages.Size = new System.Drawing.Size(326, 215);
            this.rtbMessages.TabIndex = 33;
            this.rtbMessages.Text = "";
            this.rtbMessages.ContentsResized += new System.Windows.Forms.ContentsResizedEventHandler(this.rtbMessages_ContentsResized);
            this.rtbMessages.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.rtbMessages_LinkClicked);
            this.rtbMessages.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rtbMessages_MouseDown);
            // 
            // cmsActions
            // 
            this.cmsActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToClipboardToolStripMenuItem,
            this.toolStripMenuItem1,
            this.clearToolStripMenuItem});
            this.cmsActions.Name = "contextMenuStrip1";
            this.cmsActions.Size = new System.Drawing.Size(337, 54);
            // 
            // copyToClipboardToolStripMenuItem
            // 
            this.copyToClipboardToolStripMenuItem.Image = global::Crossfire.Properties.Resources.Copy_16x;
            this.copyToClipboardToolStripMenuItem.Name = "copyToClipboardToolStripMenuItem";
            this.copyToClipboardToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.copyToClipboardToolStripMenuItem.Text = "Copy Selected Text (or All Messages) To Clipboard";
            this.copyToClipboardToolStripMenuItem.Click += new System.EventHandler(this.tsbCopyMessages_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(333, 6);
            // 
            // clearToolStripMenuItem
            // 
            this.clearToolStripMenuItem.Image = global::Crossfire.Properties.Resources.ClearCollection_16x;
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            this.clearToolStripMenuItem.Size = new System.Drawing.Size(336, 22);
            this.clearToolStripMenuItem.Text = "Clear Messages";
            this.clearToolStripMenuItem.Click += new System.EventHandler(this.tsbClearMessages_Click);
            // 
            // GamePanelMessageBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(359, 261);
            this.HideOnClose = true;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "GamePanelMessageBase";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockBottom;
            this.Text = "Messages";
            this.Controls.SetChildIndex(this.gwContent, 0);
            this.gwContent.ResumeLayout(false);
            this.gwContent.PerformLayout();
            this.panelCommand.ResumeLayout(false);
            this.panelCommand.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udNrof)).EndInit();
            this.tsMessages.ResumeLayout(false);
            this.tsMessages.PerformLayout();
            this.cmsActions.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
