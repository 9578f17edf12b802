/*
 * Holds the user-editable options for the message panel, as one settings page that a property grid
 * shows and XML serialization saves. Each option is a private field with its initial value, and a
 * public property that reads the field and sends every write through the inherited UpdateSetting.
 * The attributes on each property set how it appears in the grid: SortedCategory groups and orders
 * the sections, DisplayName and Description give its label and help text, and
 * EnumDescriptionConverter shows enum choices by their descriptions. Each DefaultValue attribute
 * repeats its field's initial value, so the two must be changed together. PopupMessageSize is left
 * out of the XML and saved instead through a string property.
 */
using Common.Settings;
using Common.WinForms;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using TheBlackRoom.WinForms.Helpers.RichTextBoxHelpers;

namespace Crossfire.GamePanels.MessagePanel
{
    /// <summary>
    /// Settings for the <see cref="GamePanelMessages"/>
    /// </summary>
    [DefaultProperty(nameof(LocalEcho))]
    public class GameSettingsMessagePanel : SettingsPage
    {
        #region SettingsManager

        /// <inheritdoc/>
        public override string SettingsDefaultGroupName => "Messages Panel";

        /// <inheritdoc/>
        public override string SettingsDefaultDisplayName => "General";

        #endregion

        #region MouseWheelScrollAmount

        /// <summary>
        /// Starts at the enum's zero member, which is the same value the DefaultValue(default(...))
        /// attribute names, so the two cannot drift apart.
        /// </summary>
        private RichTextBoxMouseWheelScrollAmounts _MouseWheelScrollAmount = default;

        /// <summary>
        /// Scroll amount when using mouse wheel
        /// </summary>
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [DefaultValue(default(RichTextBoxMouseWheelScrollAmounts))]
        [SortedCategory("Mouse Behaviour", 0)]
        [DisplayName("Mouse Wheel Scroll")]
        [Description("Amount to scroll the messages when using the mouse scroll wheel")]
        public RichTextBoxMouseWheelScrollAmounts MouseWheelScrollAmount
        {
            get => _MouseWheelScrollAmount;
            // Every setter in this page follows the same pattern: it passes the backing field by
            // ref so that UpdateSetting can store the new value itself.
            set => UpdateSetting(ref _MouseWheelScrollAmount, value);
        }

        #endregion

        #region MouseWheelZoom

        /// <summary>
        /// Off by default, matching DefaultValue(false).
        /// </summary>
        private bool _MouseWheelZoom = false;

        /// <summary>
        /// Allow zooming font size when using control+mouse wheel
        /// </summary>
        [DefaultValue(false)]
        [SortedCategory("Mouse Behaviour", 0)]
        [DisplayName("Mouse Wheel Zoom")]
        [Description("Allow holding Control and moving Mouse Wheel to change the font zoom")]
        public bool MouseWheelZoom
        {
            get => _MouseWheelZoom;
            set => UpdateSetting(ref _MouseWheelZoom, value);
        }

        #endregion

        #region LocalEcho

        /// <summary>
        /// Shares the "Behaviour" category with AlwaysScrollToEnd, and that category is ordered
        /// after "Mouse Behaviour" by the second SortedCategory argument (1 versus 0).
        /// </summary>
        private bool _LocalEcho = false;

        /// <summary>
        /// Display commands which have been typed in the command window
        /// </summary>
        [DefaultValue(false)]
        [SortedCategory("Behaviour", 1)]
        [DisplayName("Local Echo")]
        [Description("Display messages typed in the command area")]
        public bool LocalEcho
        {
            get => _LocalEcho;
            set => UpdateSetting(ref _LocalEcho, value);
        }

        #endregion

        #region AlwaysScrollToEnd

        /// <summary>
        /// Off by default, matching its DefaultValue(false) attribute.
        /// </summary>
        private bool _AlwaysScrollToEnd = false;

        /// <summary>
        /// Always scroll the message panel
        /// </summary>
        [DefaultValue(false)]
        [SortedCategory("Behaviour", 1)]
        [DisplayName("Always Scroll To End")]
        [Description("When a new message arrives, always scroll to the end of the messages (ignores the current scroll position to determine how to scroll)")]
        public bool AlwaysScrollToEnd
        {
            get => _AlwaysScrollToEnd;
            set => UpdateSetting(ref _AlwaysScrollToEnd, value);
        }

        #endregion

        #region ZoomFactor

        /// <summary>
        /// Starts at 1, matching DefaultValue(1.0f). The setter stores any float it is given and
        /// does not clamp it.
        /// </summary>
        private float _ZoomFactor = 1;

        /// <summary>
        /// Amount to zoom in the message panel
        /// </summary>
        [DefaultValue(1.0f)]
        [SortedCategory("Display", 2)]
        [DisplayName("Zoom Factor")]
        [Description("Zoom level of message panel")]
        public float ZoomFactor
        {
            get => _ZoomFactor;
            set => UpdateSetting(ref _ZoomFactor, value);
        }

        #endregion

        #region HighlightClientMessages

        /// <summary>
        /// On by default, unlike the other flags here. Its DefaultValue(true) attribute must stay
        /// in step with this initializer.
        /// </summary>
        private bool _HighlightClientMessages = true;

        /// <summary>
        /// Should client messages be highlighted?
        /// </summary>
        [DefaultValue(true)]
        [SortedCategory("Display", 2)]
        [DisplayName("Highlight Client Messages")]
        [Description("Change colours of Error/Notice/Debug client messages")]
        public bool HighlightClientMessages
        {
            get => _HighlightClientMessages;
            set => UpdateSetting(ref _HighlightClientMessages, value);
        }

        #endregion

        #region PopupMessageSize

        /// <summary>
        /// Starts at 575 by 350. The DefaultValue attributes on PopupMessageSize and
        /// XML_PopupMessageSize both write this same size as the string "575, 350".
        /// </summary>
        private Size _PopupMessageSize = new Size(575, 350);

        /// <summary>
        /// Default size of a newly created popup message window
        /// </summary>
        [DefaultValue(typeof(Size), "575, 350")]
        [SortedCategory("Display", 2)]
        [DisplayName("Popup Message Size")]
        [Description("Size of message window for popup messages")]
        [XmlIgnore]
        public Size PopupMessageSize
        {
            // The grid edits this property as a Size. XmlIgnore keeps the serializer away from it,
            // so its value is saved only through XML_PopupMessageSize.
            get => _PopupMessageSize;
            // Any value set through XML_PopupMessageSize also reaches this setter, so loaded
            // values pass through UpdateSetting like edits made in the grid.
            set => UpdateSetting(ref _PopupMessageSize, value);
        }

        /// <summary>
        /// Serializer required type for <see cref="PopupMessageSize"/>
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(nameof(PopupMessageSize))]
        [DefaultValue("575, 350")]
        public string XML_PopupMessageSize
        {
            // The Size converter formats with the invariant culture, so Size(575, 350) becomes
            // "575, 350" whatever the user's locale. That string equals the DefaultValue
            // attribute, so XmlSerializer leaves the element out when the size is still at its
            // default.
            get => TypeDescriptor.GetConverter(typeof(Size)).ConvertToInvariantString(PopupMessageSize);
            // Parses the invariant string back into a Size, for example "640, 480" into Size(640,
            // 480), and assigns it through PopupMessageSize rather than straight to the field.
            // Malformed text makes the converter throw.
            set => PopupMessageSize = (Size)TypeDescriptor.GetConverter(typeof(Size)).ConvertFromInvariantString(value);
        }

        #endregion

        #region MaximumMessageLines

        /// <summary>
        /// Defaults to 1000, matching DefaultValue(1000). Its Description documents 0 as meaning no
        /// limit. The setter does not reject negative values.
        /// </summary>
        private int _MaximumMessageLines = 1000;

        /// <summary>
        /// Maximum number of lines to keep in the Message panel
        /// </summary>
        [DefaultValue(1000)]
        [SortedCategory("Display", 2)]
        [DisplayName("Maximum Message Lines")]
        [Description("Maximum number of lines to display inside the message panel (0=No limit)")]
        public int MaximumMessageLines
        {
            get => _MaximumMessageLines;
            set => UpdateSetting(ref _MaximumMessageLines, value);
        }

        #endregion

        #region MessageLocationBooks

        /// <summary>
        /// The five MessageLocation properties for books, cards, paper, monuments and signs each
        /// start at PopupMessage. Each of their DefaultValue attributes repeats that value, and
        /// they all sit under the "Message Locations" category.
        /// </summary>
        private MessageLocations _MessageLocationBooks = MessageLocations.PopupMessage;

        /// <summary>
        /// Where to display new book messages
        /// </summary>
        [DefaultValue(MessageLocations.PopupMessage)]
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [SortedCategory("Message Locations", 3)]
        [DisplayName("Books")]
        [Description("Location to display message when reading books")]
        public MessageLocations MessageLocationBooks
        {
            get => _MessageLocationBooks;
            set => UpdateSetting(ref _MessageLocationBooks, value);
        }

        #endregion

        #region MessageLocationCards

        /// <summary>
        /// Starts at PopupMessage, as its DefaultValue attribute also states.
        /// </summary>
        private MessageLocations _MessageLocationCards = MessageLocations.PopupMessage;

        /// <summary>
        /// Where to display card messages
        /// </summary>
        [DefaultValue(MessageLocations.PopupMessage)]
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [SortedCategory("Message Locations", 3)]
        [DisplayName("Cards")]
        [Description("Location to display message when reading cards")]
        public MessageLocations MessageLocationCards
        {
            get => _MessageLocationCards;
            set => UpdateSetting(ref _MessageLocationCards, value);
        }

        #endregion

        #region MessageLocationPaper

        /// <summary>
        /// Starts at PopupMessage, like the other message location fields.
        /// </summary>
        private MessageLocations _MessageLocationPaper = MessageLocations.PopupMessage;

        /// <summary>
        /// Where to display paper messages
        /// </summary>
        [DefaultValue(MessageLocations.PopupMessage)]
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [SortedCategory("Message Locations", 3)]
        [DisplayName("Paper")]
        [Description("Location to display message when reading paper")]
        public MessageLocations MessageLocationPaper
        {
            get => _MessageLocationPaper;
            set => UpdateSetting(ref _MessageLocationPaper, value);
        }

        #endregion

        #region MessageLocationMonuments

        /// <summary>
        /// Starts at PopupMessage, matching DefaultValue(MessageLocations.PopupMessage).
        /// </summary>
        private MessageLocations _MessageLocationMonuments = MessageLocations.PopupMessage;

        /// <summary>
        /// Where to display monument messages
        /// </summary>
        [DefaultValue(MessageLocations.PopupMessage)]
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [SortedCategory("Message Locations", 3)]
        [DisplayName("Monuments")]
        [Description("Location to display message when reading monuments")]
        public MessageLocations MessageLocationMonuments
        {
            get => _MessageLocationMonuments;
            set => UpdateSetting(ref _MessageLocationMonuments, value);
        }

        #endregion

        #region MessageLocationSigns

        /// <summary>
        /// Starts at PopupMessage. This is the last of the message location settings.
        /// </summary>
        private MessageLocations _MessageLocationSigns = MessageLocations.PopupMessage;

        /// <summary>
        /// Where to display new signs
        /// </summary>
        [DefaultValue(MessageLocations.PopupMessage)]
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [SortedCategory("Message Locations", 3)]
        [DisplayName("Signs")]
        [Description("Location to display message when reading signs")]
        public MessageLocations MessageLocationSigns
        {
            get => _MessageLocationSigns;
            set => UpdateSetting(ref _MessageLocationSigns, value);
        }

        #endregion

        #region ShowTimeStamps

        /// <summary>
        /// The three "Message Format" flags all start off. Their SortedCategory order of 5 places
        /// them after "Message Locations" (3), and the missing 4 does not change the order.
        /// </summary>
        private bool _ShowTimeStamps = false;

        /// <summary>
        /// Show timestamps in the message panel
        /// </summary>
        [DefaultValue(false)]
        [SortedCategory("Message Format", 5)]
        [DisplayName("Show Timestamps")]
        [Description("Display timestamps with each message")]
        public bool ShowTimeStamps
        {
            get => _ShowTimeStamps;
            set => UpdateSetting(ref _ShowTimeStamps, value);
        }

        #endregion

        #region ShowMessageTypes

        /// <summary>
        /// Off by default, matching DefaultValue(false).
        /// </summary>
        private bool _ShowMessageTypes = false;

        /// <summary>
        /// Show message type in the message panel
        /// </summary>
        [DefaultValue(false)]
        [SortedCategory("Message Format", 5)]
        [DisplayName("Show Message Types")]
        [Description("Display message type with message")]
        public bool ShowMessageTypes
        {
            get => _ShowMessageTypes;
            set => UpdateSetting(ref _ShowMessageTypes, value);
        }

        #endregion

        #region ShowMessageSubTypes

        /// <summary>
        /// Off by default, matching DefaultValue(false), like the other message format flags.
        /// </summary>
        private bool _ShowMessageSubTypes = false;

        /// <summary>
        /// Show message message sub-type in the message panel
        /// </summary>
        [DefaultValue(false)]
        [SortedCategory("Message Format", 5)]
        [DisplayName("Show Message Sub-Types")]
        [Description("Display message subtype with message")]
        public bool ShowMessageSubTypes
        {
            get => _ShowMessageSubTypes;
            // Uses the same ref-through-UpdateSetting pattern as every other setter on this page.
            set => UpdateSetting(ref _ShowMessageSubTypes, value);
        }

        #endregion
    }
}
