/*
 * A settings page holding the client's theme: the window theme, colours and fonts for game panels,
 * the colour and style of list selection and highlight, and button background. Every browsable
 * setter sends its backing field by ref to UpdateSetting. Colours and fonts are marked XmlIgnore
 * and instead reach XML through hidden XML_ string properties, which convert with
 * SerializableColourConverter or the Font type converter using invariant strings. The attributes
 * on each property drive the property grid: SortedCategory groups them and DefaultValue marks the
 * value a reset returns to. The same defaults also let the XML serializer leave out unchanged
 * values.
 */
using System.Drawing;
using System.Windows.Forms;
using Common.Settings;
using System.ComponentModel;
using System.Xml.Serialization;
using Common.Drawing;
using Common.WinForms;

namespace Crossfire.GameSettings
{
    /// <summary>
    /// This class allows the user to change settings that affect the User Interface.
    /// </summary>
    [DefaultProperty("Theme")]
    public class GameSettingsThemeWindow : SettingsPage
    {
        /// <summary>
        /// ID of this Settings Page.
        /// </summary>
        public const string ID = "themewindow";

        /// <summary>
        /// Selection Styles for the List Controls.
        /// </summary>
        public enum SelectionStyles
        {
            /// <summary>
            /// Fill the Pixels with a colour when the item is selected.
            /// </summary>
            [Description("Fill Background")] Fill = 0,
            /// <summary>
            /// Draw a thin outline around the selected item.
            /// </summary>
            [Description("Thin Outline")] ThinOutline = 1,
            /// <summary>
            /// Draw an outline around the selected item.
            /// </summary>
            [Description("Outline")] Outline = 2,
            /// <summary>
            /// Draw a thick outline around the selected item.
            /// </summary>
            [Description("Thick Outline")] ThickOutline = 3,
            /// <summary>
            /// Hide the selection.
            /// </summary>
            Hidden = -1,
        }
        /// <summary>
        /// WinForms and Docking Window Content Themes.
        /// </summary>
        public enum Themes
        {
            /// <summary>
            /// Light Theme.
            /// </summary>
            Light = 0,
            /// <summary>
            /// Dark Theme.
            /// </summary>
            Dark = 1,
            /// <summary>
            /// Blue Theme.
            /// </summary>
            Blue = 2,
        }

        #region Dev
        /// <summary>
        /// Backs Theme, which has no XML_ companion and is written straight to XML as its enum
        /// name. The Light initial value matches Theme's DefaultValue, so an untouched setting
        /// counts as default.
        /// </summary>
        private Themes _WindowTheme = Themes.Light;

        /// <summary>
        /// The initial value must agree with both DefaultValue attributes, "White" on
        /// BackgroundColour and nameof(Color.White) on XML_BackgroundColour. If one changes without
        /// the others, a reset in the grid and the serializer's skip-on-default no longer agree
        /// with a fresh page.
        /// </summary>
        private Color _BackgroundColour = Color.White;
        /// <summary>
        /// Must agree with the "Black" DefaultValue on ForegroundColour and XML_ForegroundColour,
        /// for the same reason as the background colour.
        /// </summary>
        private Color _ForegroundColour = Color.Black;
        /// <summary>
        /// A const because attribute arguments must be compile-time constants. The same string
        /// feeds the field initializer, Font's DefaultValue(typeof(Font), ...) and XML_Font's
        /// DefaultValue, so changing it here updates all three together.
        /// </summary>
        private const string DefaultFont = "Microsoft Sans Serif, 8.25pt";
        /// <summary>
        /// Parsed with the invariant culture so that "8.25pt" always reads as 8.25 points, even in
        /// a culture with a comma decimal separator. The "as Font" yields null rather than throwing
        /// if the converter returns some other type.
        /// </summary>
        private Font _Font = TypeDescriptor.GetConverter(typeof(Font)).ConvertFromInvariantString(GameSettingsThemeWindow.DefaultFont) as Font;

        /// <summary>
        /// Used by the tile drawing as the colour of the secondary text. It must agree with the
        /// "DimGray" defaults on SecondaryForegroundColour and XML_SecondaryForegroundColour.
        /// </summary>
        private Color _SecondaryForegroundColour = Color.DimGray;
        /// <summary>
        /// A const for the same reason as DefaultFont. It is shared by the field initializer and
        /// the DefaultValue attributes on SecondaryFont and XML_SecondaryFont.
        /// </summary>
        private const string DefaultSecondaryFont = "Microsoft Sans Serif, 7pt";
        /// <summary>
        /// Built the same invariant way as _Font, so the 7pt size parses identically in every
        /// culture.
        /// </summary>
        private Font _SecondaryFont = TypeDescriptor.GetConverter(typeof(Font)).ConvertFromInvariantString(GameSettingsThemeWindow.DefaultSecondaryFont) as Font;

        /// <summary>
        /// Transparent defaults to no override, as the property's description states, so the
        /// control keeps its own selected-text colour until the user picks one.
        /// </summary>
        private Color _SelectionForegroundColour = Color.Transparent;
        /// <summary>
        /// Must agree with the "Gainsboro" defaults on SelectionBackgroundColour and its XML_
        /// companion.
        /// </summary>
        private Color _SelectionBackgroundColour = Color.Gainsboro;
        /// <summary>
        /// SelectionStyle has no XmlIgnore and no string companion, so it is serialized as its enum
        /// name. Hidden is -1, outside the 0 to 3 range of fill and outline styles, and has no
        /// Description attribute.
        /// </summary>
        private SelectionStyles _SelectionStyle = SelectionStyles.Fill;
        /// <summary>
        /// A system colour, so its actual value follows the user's system settings. The XML default
        /// is nameof(SystemColors.Highlight), which is the string "Highlight".
        /// </summary>
        private Color _HighlightBackgroundColour = SystemColors.Highlight;

        /// <summary>
        /// Defaults to the system Control colour; the XML_ companion's default is the string
        /// "Control".
        /// </summary>
        private Color _ButtonBackgroundColour = SystemColors.Control;
        #endregion

        #region Overrides
        /// <inheritdoc />
        public override string SettingsDefaultGroupName { get { return "Client Theme"; } }
        /// <inheritdoc />
        public override string SettingsDefaultDisplayName { get { return "Client & Game Panels"; } }
        #endregion
        #region Browsible
        /// <summary>
        /// Displayed Themed Colours for Everything. Docking Windows, Toolbars, ToolStrip Menus, etc.
        /// </summary>
        [DefaultValue(Themes.Light)]
        [SortedCategory("Display", 1), DisplayName("Menu && Toolbar Theme"), Description("Main Window, Menu, Toolbar and Statusbar Theme")]
        public Themes Theme { get => this._WindowTheme; set => UpdateSetting(ref this._WindowTheme, value); }


        /// <summary>
        /// Background Colour of Game Panels.
        /// </summary>
        [DefaultValue(typeof(Color), "White")]
        [SortedCategory("Game Panel Display", 2), DisplayName("Background Colour"), Description("Background Colour of Game Panels")]
        [XmlIgnore] public Color BackgroundColour { get => this._BackgroundColour; set => UpdateSetting(ref this._BackgroundColour, value); }
        /// <inheritdoc cref="BackgroundColour" />
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(nameof(BackgroundColour)), DefaultValue(nameof(Color.White))]
        public string XML_BackgroundColour { get => SerializableColourConverter.ToString(this.BackgroundColour); set => this.BackgroundColour = SerializableColourConverter.FromString(value); }
        /// <summary>
        /// Text Colour of Game Panels.
        /// </summary>
        [DefaultValue(typeof(Color), "Black")]
        [SortedCategory("Game Panel Display", 2), DisplayName("Text Colour"), Description("Text Colour of Game Panels (Foreground Colour)")]
        [XmlIgnore] public Color ForegroundColour { get => this._ForegroundColour; set => UpdateSetting(ref this._ForegroundColour, value); }
        /// <inheritdoc cref="ForegroundColour" />
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(nameof(ForegroundColour)), DefaultValue(nameof(Color.Black))]
        public string XML_ForegroundColour { get => SerializableColourConverter.ToString(this.ForegroundColour); set => this.ForegroundColour = SerializableColourConverter.FromString(value); }

        /// <summary>
        /// Font of Game Panel Text.
        /// </summary>
        [DefaultValue(typeof(Font), DefaultFont)]
        [SortedCategory("Game Panel Display", 2), DisplayName("Font"), Description("Font of Game Panel Text")]
        [XmlIgnore] public Font Font { get => this._Font; set => UpdateSetting(ref this._Font, value); }
        /// <inheritdoc cref="Font" />
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(nameof(Font)), DefaultValue(DefaultFont)]
        public string XML_Font
        {
            // A null font is written as an empty string. Any other font is written with the
            // invariant converter, so an unchanged font produces the DefaultFont text and the
            // serializer can omit it.
            get => (this.Font != null) ? TypeDescriptor.GetConverter(typeof(Font)).ConvertToInvariantString(this.Font) : string.Empty;
            // Reverses the getter: an empty string restores a null font, and any other string is
            // parsed with the invariant culture, as the field initializer does.
            set => this.Font = (value == string.Empty) ? null : TypeDescriptor.GetConverter(typeof(Font)).ConvertFromInvariantString(value) as Font;
        }

        /// <summary>
        /// Secondary Text Colour of Game Panels. Secondary text is usually the second line of text.
        /// </summary>
        [DefaultValue(typeof(Color), "DimGray")]
        [SortedCategory("List Display", 5), DisplayName("Secondary Text Colour"), Description("Secondary Text Colour of Game Panels (Foreground Colour). Secondary text is usually the second line of text")]
        [XmlIgnore] public Color SecondaryForegroundColour { get => this._SecondaryForegroundColour; set => UpdateSetting(ref this._SecondaryForegroundColour, value); }
        /// <inheritdoc cref="SecondaryForegroundColour" />
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(nameof(SecondaryForegroundColour)), DefaultValue(nameof(Color.DimGray))]
        public string XML_SecondaryForegroundColour { get => SerializableColourConverter.ToString(this.SecondaryForegroundColour); set => this.SecondaryForegroundColour = SerializableColourConverter.FromString(value); }
        /// <summary>
        /// Secondary Font of Game Panel Text. Secondary text is usually the second line of text.
        /// </summary>
        [DefaultValue(typeof(Font), DefaultSecondaryFont)]
        [SortedCategory("List Display", 5), DisplayName("Secondary Font"), Description("Secondary Font of Game Panel Text. Secondary text is usually the second line of text")]
        [XmlIgnore] public Font SecondaryFont { get => this._SecondaryFont; set => UpdateSetting(ref this._SecondaryFont, value); }
        /// <inheritdoc cref="SecondaryFont" />
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(nameof(SecondaryFont)), DefaultValue(DefaultSecondaryFont)]
        public string XML_SecondaryFont
        {
            // Mirrors XML_Font for the secondary font: null becomes an empty string, and any other
            // font is written as invariant text.
            get => (this.SecondaryFont != null) ? TypeDescriptor.GetConverter(typeof(Font)).ConvertToInvariantString(this.SecondaryFont) : string.Empty;
            // An empty string restores null; any other text is parsed invariantly, as in the
            // secondary font's initializer.
            set => this.SecondaryFont = (value == string.Empty) ? null : TypeDescriptor.GetConverter(typeof(Font)).ConvertFromInvariantString(value) as Font;
        }
        /// <summary>
        /// Text Colour of Selected List Items.
        /// </summary>
        [DefaultValue(typeof(Color), "Transparent")]
        [SortedCategory("List Display", 5), DisplayName("Selected Text Colour"), Description("Text Colour of Selected List Items. Transparent=Don't Override. Note that not all list controls support changing the selection colour")]
        [XmlIgnore] public Color SelectionForegroundColour { get => this._SelectionForegroundColour; set => UpdateSetting(ref this._SelectionForegroundColour, value); }
        /// <inheritdoc cref="SelectionForegroundColour" />
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(nameof(SelectionForegroundColour)), DefaultValue(nameof(Color.Transparent))]
        public string XML_SelectionForegroundColour { get => SerializableColourConverter.ToString(this.SelectionForegroundColour); set => this.SelectionForegroundColour = SerializableColourConverter.FromString(value); }
        /// <summary>
        /// Background Colour of Selected List Items.
        /// </summary>
        [DefaultValue(typeof(Color), "Gainsboro")]
        [SortedCategory("List Display", 5), DisplayName("Selection Colour"), Description("Background Colour of Selected List Items. Transparent=Don't Override. Note that not all list controls support changing the selection colour")]
        [XmlIgnore] public Color SelectionBackgroundColour { get => this._SelectionBackgroundColour; set => UpdateSetting(ref this._SelectionBackgroundColour, value); }
        /// <inheritdoc cref="SelectionBackgroundColour" />
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(nameof(SelectionBackgroundColour)), DefaultValue(nameof(Color.Gainsboro))]
        public string XML_SelectionBackgroundColour { get => SerializableColourConverter.ToString(this.SelectionBackgroundColour); set => this.SelectionBackgroundColour = SerializableColourConverter.FromString(value); }
        /// <summary>
        /// Selection Style of Selected List Items.
        /// </summary>
        [DefaultValue(SelectionStyles.Fill)]
        [SortedCategory("List Display", 5), DisplayName("Selection Style"), Description("Selection Style of Selected List Items. Note that not all list controls support changing the selection style"), TypeConverter(typeof(EnumDescriptionConverter))]
        public SelectionStyles SelectionStyle { get => this._SelectionStyle; set => UpdateSetting(ref this._SelectionStyle, value); }
        /// <summary>
        /// Background Colour of Highlighted List Items.
        /// </summary>
        [DefaultValue(typeof(Color), "Highlight")]
        [SortedCategory("List Display", 5), DisplayName("Highlighted Background Colour"), Description("Background Colour of Highlighted List Items. Note that not all list controls support changing the highlight colour")]
        [XmlIgnore] public Color HighlightBackgroundColour { get => this._HighlightBackgroundColour; set => UpdateSetting(ref this._HighlightBackgroundColour, value); }
        /// <inheritdoc cref="HighlightBackgroundColour" />
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(nameof(HighlightBackgroundColour)), DefaultValue(nameof(SystemColors.Highlight))]
        public string XML_HighlightBackgroundColour { get => SerializableColourConverter.ToString(this.HighlightBackgroundColour); set => this.HighlightBackgroundColour = SerializableColourConverter.FromString(value); }

        /// <summary>
        /// Background Colour of Buttons.
        /// </summary>
        [DefaultValue(typeof(Color), "Control")]
        [SortedCategory("Button Display", 6), DisplayName("Background Colour"), Description("Background Colour of Buttons. Note that not all buttons support changing the background colour")]
        [XmlIgnore] public Color ButtonBackgroundColour { get => this._ButtonBackgroundColour; set => UpdateSetting(ref this._ButtonBackgroundColour, value); }
        /// <inheritdoc cref="ButtonBackgroundColour" />
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(nameof(ButtonBackgroundColour)), DefaultValue(nameof(SystemColors.Control))]
        public string XML_ButtonBackgroundColour { get => SerializableColourConverter.ToString(this.ButtonBackgroundColour); set => this.ButtonBackgroundColour = SerializableColourConverter.FromString(value); }
        #endregion
    }
}
