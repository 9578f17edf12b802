/*
 * Holds the IRC chat plugin's user settings as three settings pages, and the attributes on each
 * property give its category, display name, description and default value. GameSettingsIRCChat
 * covers mouse wheel behaviour, zoom, server connection details and which kinds of IRC message are
 * shown. The two toolbar pages each add one toolbar display-style setting and put their toolbar at
 * the top. Every setter hands its backing field by reference, along with the new value, to the
 * inherited UpdateSetting.
 */
using Common.WinForms;
using Common.Settings;
using System.ComponentModel;
using System.Windows.Forms;
using RichTextBoxHelpers = TheBlackRoom.WinForms.Helpers.RichTextBoxHelpers;

namespace CrossfireClientPluginIRC
{
    public class GameSettingsIRCChat : SettingsPage
    {
        public override string SettingsDefaultGroupName => "IRC Chat";
        public override string SettingsDefaultDisplayName => "General";

        /// <summary>
        /// Backing field for ZoomFactor, declared apart from its property; its initial 1f matches
        /// the DefaultValue(1f) further down.
        /// </summary>
        float _ZoomFactor = 1f;
        /// <summary>
        /// The DefaultValue here must stay equal to the initializer of _MouseWheelScrollAmount
        /// below (both Ten). Otherwise the declared default and the actual starting value differ.
        /// </summary>
        [DefaultValue(RichTextBoxHelpers.RichTextBoxMouseWheelScrollAmounts.Ten)]
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [SortedCategory("Mouse Behaviour", 0)]
        [DisplayName("Mouse Wheel Scroll")]
        [Description("Amount to scroll the messages when using the mouse scroll wheel")]
        public RichTextBoxHelpers.RichTextBoxMouseWheelScrollAmounts MouseWheelScrollAmount
        {
            get { return _MouseWheelScrollAmount; }
            // This is the pattern used by every setter in this file: the field is passed by ref to
            // UpdateSetting instead of being assigned directly, so each change goes through the
            // base page.
            set { UpdateSetting(ref _MouseWheelScrollAmount, value); }
        }
        RichTextBoxHelpers.RichTextBoxMouseWheelScrollAmounts _MouseWheelScrollAmount = RichTextBoxHelpers.RichTextBoxMouseWheelScrollAmounts.Ten;

        [DefaultValue(false)]
        [SortedCategory("Mouse Behaviour", 0)]
        [DisplayName("Mouse Wheel Zoom")]
        [Description("Allow holding Control and moving Mouse Wheel to change the font zoom")]
        public bool MouseWheelZoom
        {
            get { return _MouseWheelZoom; }
            set { UpdateSetting(ref _MouseWheelZoom, value); }
        }
        bool _MouseWheelZoom = false;

        /// <summary>
        /// No setting here has a per-property constructor assignment, so each field's initializer
        /// alone gives its starting value.
        /// </summary>
        [DefaultValue(1f)]
        [SortedCategory("Display", 2)]
        [DisplayName("Zoom Factor")]
        [Description("Zoom level of message window")]
        public float ZoomFactor
        {
            get { return _ZoomFactor; }
            set { UpdateSetting(ref _ZoomFactor, value); }
        }

        /// <summary>
        /// The host literal appears twice, in the attribute and in the field initializer, so both
        /// must change together.
        /// </summary>
        [DefaultValue("irc.libera.chat")]
        [SortedCategory("IRC", 4)]
        [DisplayName("IRC Server Address")]
        [Description("IRC Server IP Address or Hostname")]
        public string IRCAddress
        {
            get { return _IRCAddress; }
            set { UpdateSetting(ref _IRCAddress, value); }
        }
        string _IRCAddress = "irc.libera.chat";

        /// <summary>
        /// The port default 6667 is likewise repeated in the _IRCPort initializer.
        /// </summary>
        [DefaultValue(6667)]
        [SortedCategory("IRC", 4)]
        [DisplayName("IRC Server Port")]
        [Description("IRC Server Port")]
        public int IRCPort
        {
            get { return _IRCPort; }
            set { UpdateSetting(ref _IRCPort, value); }
        }
        int _IRCPort = 6667;

        /// <summary>
        /// The default channel name includes its leading '#', the same form the description asks
        /// for.
        /// </summary>
        [DefaultValue("#crossfire")]
        [SortedCategory("IRC", 4)]
        [DisplayName("IRC Channel")]
        [Description("IRC Server channel: #channel")]
        public string IRCChannel
        {
            get { return _IRCChannel; }
            set { UpdateSetting(ref _IRCChannel, value); }
        }
        string _IRCChannel = "#crossfire";

        /// <summary>
        /// The four "IRC Messages" flags all start true, matching their DefaultValue attributes.
        /// </summary>
        [DefaultValue(true)]
        [SortedCategory("IRC Messages", 5)]
        [DisplayName("Display MOTD")]
        [Description("Display message of the day on connect")]
        public bool DisplayMOTD
        {
            get { return _DisplayMOTD; }
            set { UpdateSetting(ref _DisplayMOTD, value); }
        }
        bool _DisplayMOTD = true;

        [DefaultValue(true)]
        [SortedCategory("IRC Messages", 5)]
        [DisplayName("Display Topics")]
        [Description("Display topic on channel join or topic changes")]
        public bool DisplayTopic
        {
            get { return _DisplayTopic; }
            set { UpdateSetting(ref _DisplayTopic, value); }
        }
        bool _DisplayTopic = true;

        [DefaultValue(true)]
        [SortedCategory("IRC Messages", 5)]
        [DisplayName("Display Nick Related Events")]
        [Description("Display Join, Part, Kick, Nick Change messages")]
        public bool DisplayNickEvents
        {
            get { return _DisplayNickEvents; }
            set { UpdateSetting(ref _DisplayNickEvents, value); }
        }
        bool _DisplayNickEvents = true;

        [DefaultValue(true)]
        [SortedCategory("IRC Messages", 5)]
        [DisplayName("Display System")]
        [Description("Display System messages, like Notice")]
        public bool DisplaySystem
        {
            get { return _DisplaySystem; }
            set { UpdateSetting(ref _DisplaySystem, value); }
        }
        bool _DisplaySystem = true;

    }

    /// <summary>
    /// Settings for the IRC connection toolbar, combining the inherited toolbar placement with one
    /// display-style choice.
    /// </summary>
    public class IRCConnectionToolbarSettingsPage : Crossfire.GamePanels.ToolbarSettingsPage
    {
        public IRCConnectionToolbarSettingsPage()
        {
            // Assigns through the override below, which forwards to the base property, so the page
            // starts with its toolbar at the top.
            ToolbarLocation = TabAlignment.Top;
        }

        /// <summary>
        /// The override only forwards to the base property. It exists to attach
        /// DefaultValue(TabAlignment.Top), which matches what the constructor assigns.
        /// </summary>
        [DefaultValue(TabAlignment.Top)]
        public override TabAlignment ToolbarLocation
        {
            get { return base.ToolbarLocation; }
            set { base.ToolbarLocation = value; }
        }

        /// <summary>
        /// EnumDescriptionConverter is the type converter for this enum value, and the default Text
        /// matches the _IRCConnectionToolbar initializer.
        /// </summary>
        [DefaultValue(ToolbarDisplayStyles.Text)]
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [SortedCategory("Game Panel Toolbars", 7)]
        [DisplayName("IRC Connection Toolbar")]
        [Description("Display style of IRC connection toolbar buttons")]
        public Crossfire.GamePanels.ToolbarSettingsPage.ToolbarDisplayStyles IRCConnectionToolbar
        {
            get { return _IRCConnectionToolbar; }
            set { UpdateSetting(ref _IRCConnectionToolbar, value); }
        }
        ToolbarDisplayStyles _IRCConnectionToolbar = ToolbarDisplayStyles.Text;

    }

    /// <summary>
    /// Same shape as IRCConnectionToolbarSettingsPage, but for the IRC messages toolbar. Only the
    /// property name, display name and description differ.
    /// </summary>
    public class IRCMessagesToolbarSettingsPage : Crossfire.GamePanels.ToolbarSettingsPage
    {

        public IRCMessagesToolbarSettingsPage()
        {
            ToolbarLocation = TabAlignment.Top;
        }

        /// <summary>
        /// Forwards to the base property, again only to declare Top as the default that the
        /// constructor sets.
        /// </summary>
        [DefaultValue(TabAlignment.Top)]
        public override TabAlignment ToolbarLocation
        {
            get { return base.ToolbarLocation; }
            set { base.ToolbarLocation = value; }
        }

        /// <summary>
        /// Shares the "Game Panel Toolbars" category and number with the connection toolbar
        /// setting. Its default Text matches the _IRCMessagesToolbar initializer.
        /// </summary>
        [DefaultValue(ToolbarDisplayStyles.Text)]
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [SortedCategory("Game Panel Toolbars", 7)]
        [DisplayName("IRC Messages Toolbar")]
        [Description("Display style of IRC messages toolbar buttons")]
        public Crossfire.GamePanels.ToolbarSettingsPage.ToolbarDisplayStyles IRCMessagesToolbar
        {
            get { return _IRCMessagesToolbar; }
            set { UpdateSetting(ref _IRCMessagesToolbar, value); }
        }
        ToolbarDisplayStyles _IRCMessagesToolbar = ToolbarDisplayStyles.Text;
    }
}
