/*
 * Holds the inventory panel's styling choices for eleven item states as one settings page. Each
 * state has a foreground colour, a font style and a text format, and seven of the states also have
 * an icon-overlay flag. Every value lives in a private field that starts at its default, and it
 * changes only through a property setter that passes the field by reference to the inherited
 * UpdateSetting. Colours are kept out of XML and mirrored by string properties that convert
 * through SerializableColourConverter. An XmlSerializer therefore handles text while a property
 * grid edits real Color values. Font styles, text formats and overlay flags serialise directly.
 */
namespace Crossfire.GamePanels.InventoryPanel
{
    using Common.Drawing;
    using Common.Settings;
    using System.ComponentModel;
    using System.Drawing;
    using System.Xml.Serialization;
    
    /// <summary>
    /// DefaultPropertyAttribute makes a PropertyGrid select this property first when the page is
    /// shown. The string must name an existing property, so renaming UnpaidItemForeColor means
    /// changing this text as well.
    /// </summary>
    [DefaultProperty("UnpaidItemForeColor")]
    public class GameSettingsInventoryThemeItems : SettingsPage
    {
        #region Public Constant
        /// <summary>
        /// As a const, the value is copied into every referencing assembly at compile time, so
        /// changing it requires those callers to be recompiled too.
        /// </summary>
        public const string ID = "inventoryitemtheme";
        #endregion

        #region Public Properties
        /// <summary>
        /// Expression-bodied overrides return fixed text, supplying the group and display names
        /// that the SettingsPage base declares.
        /// </summary>
        public override string SettingsDefaultGroupName =>
            "Inventory Panel Theme";

        public override string SettingsDefaultDisplayName =>
            "Item Styling";
        #endregion


        #region Item Properties
        /// <summary>
        /// Each backing field's initialiser must equal the DefaultValue on its property. A
        /// PropertyGrid compares the current value against DefaultValue to decide bolding and
        /// Reset, so a mismatch makes a freshly created page look already edited.
        /// </summary>
        private Color _UnpaidItemForeColor = Color.Goldenrod;

        /// <summary>
        /// XmlIgnore keeps XmlSerializer away from this Color, because it does not round-trip
        /// System.Drawing.Color values, and the XML_ companion below carries the value instead. All
        /// eleven colour properties share the category name "Item Colours" with number 3, and a new
        /// colour should use the same pair to join that group.
        /// </summary>
        [DefaultValue(typeof(Color), "Goldenrod")]
        [SortedCategory("Item Colours", 3)]
        [DisplayName("Unpaid Items")]
        [Description("Foreground Colour of Unpaid Items, use Transparent to ignore Unpaid Items")]
        [XmlIgnore]
        public Color UnpaidItemForeColor
        {
            get { return this._UnpaidItemForeColor; }
            // The setter calls UpdateSetting with the field by ref instead of assigning directly.
            // Whatever the base class does for a changed setting therefore also runs for grid
            // edits and for values loaded through the companion setter.
            set { UpdateSetting(ref this._UnpaidItemForeColor, value); }
        }

        /// <summary>
        /// Browsable(false) hides this mirror from the property grid, and EditorBrowsable(Never)
        /// hides it from IntelliSense in other assemblies. It must stay public with get and set,
        /// because XmlSerializer only handles public read/write properties.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("UnpaidItemForeColor")]
        [DefaultValue("Goldenrod")]
        public string XML_UnpaidItemForeColor
        {
            // The getter converts the live Color at serialisation time, so there is no second
            // string field to keep in step. XmlSerializer skips any element whose value equals its
            // DefaultValue, so this element is left out only when the converter's text is exactly
            // "Goldenrod".
            get { return SerializableColourConverter.ToString(this.UnpaidItemForeColor); }
            // Loading assigns through UnpaidItemForeColor rather than the field, so a deserialised
            // value takes the same UpdateSetting path as an interactive edit.
            set { this.UnpaidItemForeColor = SerializableColourConverter.FromString(value); }
        }

        /// <summary>
        /// Seven of the eleven colours start Transparent: Open, Applied, Blessed, Unidentified,
        /// Locked, Read and Untakeable. The other four start with a visible colour: Unpaid in
        /// Goldenrod, Cursed and Damned in DarkRed, and Magic in SteelBlue.
        /// </summary>
        private Color _OpenItemForeColor = Color.Transparent;

        [DefaultValue(typeof(Color), "Transparent")]
        [SortedCategory("Item Colours", 3)]
        [DisplayName("Open Items")]
        [Description("Foreground Colour of Open Items, use Transparent to ignore Open Items")]
        [XmlIgnore]
        public Color OpenItemForeColor
        {
            get { return this._OpenItemForeColor; }
            set { UpdateSetting(ref this._OpenItemForeColor, value); }
        }

        /// <summary>
        /// Saved files use the XmlElement name, not the property name. This property is called
        /// XML_OpenItem_ForeColor but reads and writes the element OpenItemForeColor. The C# name
        /// can change freely, but changing the element name leaves values already saved under the
        /// old name unread.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement("OpenItemForeColor")]
        [DefaultValue("Transparent")]
        public string XML_OpenItem_ForeColor
        {
            get { return SerializableColourConverter.ToString(this.OpenItemForeColor); }
            // A round trip depends on FromString accepting whatever ToString produced for the same
            // colour. Every colour mirror in this class uses this same converter pair.
            set { this.OpenItemForeColor = SerializableColourConverter.FromString(value); }
        }

        private Color _AppliedItemForeColor = Color.Transparent;

        [DefaultValue(typeof(Color), "Transparent")]
        [SortedCategory("Item Colours", 3)]
        [DisplayName("Applied Items")]
        [Description("Foreground Colour of Applied Items, use Transparent to ignore Applied Items")]
        [XmlIgnore]
        public Color AppliedItemForeColor
        {
            get { return this._AppliedItemForeColor; }
            set { UpdateSetting(ref this._AppliedItemForeColor, value); }
        }

        /// <summary>
        /// The mirror names follow no single pattern; some have an underscore before ForeColor and
        /// some do not. Only the XmlElement strings matter to the file format, and each of those
        /// equals its Color property's name.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement("AppliedItemForeColor")]
        [DefaultValue("Transparent")]
        public string XML_AppliedItem_ForeColor
        {
            get { return SerializableColourConverter.ToString(this.AppliedItemForeColor); }
            set { this.AppliedItemForeColor = SerializableColourConverter.FromString(value); }
        }

        private Color _BlessedItemForeColor = Color.Transparent;

        [DefaultValue(typeof(Color), "Transparent")]
        [SortedCategoryAttribute("Item Colours", 3)]
        [DisplayName("Blessed Items")]
        [Description("Foreground Colour of Blessed Items, use Transparent to ignore Blessed Items")]
        [XmlIgnore]
        public Color BlessedItemForeColor
        {
            get { return this._BlessedItemForeColor; }
            // The explicit type argument in UpdateSetting<Color> selects the same method that the
            // other setters get by inference from the ref field's type.
            set { UpdateSetting<Color>(ref this._BlessedItemForeColor, value); }
        }

        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement("BlessedItemForeColor")]
        [DefaultValue("Transparent")]
        public string XML_BlessedItemForeColor
        {
            get { return SerializableColourConverter.ToString(this.BlessedItemForeColor); }
            set { this.BlessedItemForeColor = SerializableColourConverter.FromString(value); }
        }

        /// <summary>
        /// Cursed and Damned start with identical styling: DarkRed colour, Regular font, blank
        /// format and overlay off. Giving either one a distinct look means changing at least one of
        /// these defaults together with its DefaultValue.
        /// </summary>
        private Color _CursedItemForeColor = Color.DarkRed;

        [DefaultValue(typeof(Color), "DarkRed")]
        [SortedCategoryAttribute("Item Colours", 3)]
        [DisplayName("Cursed Items")]
        [Description("Foreground Colour of Cursed Items, use Transparent to ignore Cursed Items")]
        [XmlIgnore]
        public Color CursedItemForeColor
        {
            get { return this._CursedItemForeColor; }
            set { UpdateSetting(ref this._CursedItemForeColor, value); }
        }

        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement("CursedItemForeColor")]
        [DefaultValue("DarkRed")]
        public string XML_CursedItemForeColor
        {
            get { return SerializableColourConverter.ToString(this.CursedItemForeColor); }
            set { this.CursedItemForeColor = SerializableColourConverter.FromString(value); }
        }

        /// <summary>
        /// Each colour is stored twice in metadata, as DefaultValue(typeof(Color), "DarkRed") on
        /// the Color property and as DefaultValue("DarkRed") on the mirror. Both must change
        /// together with the initialiser.
        /// </summary>
        private Color _DamnedItemForeColor = Color.DarkRed;

        [DefaultValue(typeof(Color), "DarkRed")]
        [SortedCategoryAttribute("Item Colours", 3)]
        [DisplayName("Damned Items")]
        [Description("Foreground Colour of Damned Items, use Transparent to ignore Damned Items")]
        [XmlIgnore]
        public Color DamnedItemForeColor
        {
            get { return this._DamnedItemForeColor; }
            set { UpdateSetting(ref this._DamnedItemForeColor, value); }
        }

        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement("DamnedItemForeColor")]
        [DefaultValue("DarkRed")]
        public string XML_DamnedItemForeColor
        {
            get { return SerializableColourConverter.ToString(this.DamnedItemForeColor); }
            set { this.DamnedItemForeColor = SerializableColourConverter.FromString(value); }
        }

        private Color _MagicItemForeColor = Color.SteelBlue;

        [DefaultValue(typeof(Color), "SteelBlue")]
        [SortedCategoryAttribute("Item Colours", 3)]
        [DisplayName("Magic Items")]
        [Description("Foreground Colour of Magic Items, use Transparent to ignore Magic Items")]
        [XmlIgnore]
        public Color MagicItemForeColor
        {
            get { return this._MagicItemForeColor; }
            set { UpdateSetting(ref this._MagicItemForeColor, value); }
        }

        /// <summary>
        /// A string DefaultValue on the mirror compares the converter's output against a colour
        /// name. It suppresses the element only if SerializableColourConverter writes named colours
        /// by that name.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement("MagicItemForeColor")]
        [DefaultValue("SteelBlue")]
        public string XML_MagicItemForeColor
        {
            get { return SerializableColourConverter.ToString(this.MagicItemForeColor); }
            set { this.MagicItemForeColor = SerializableColourConverter.FromString(value); }
        }

        private Color _UnidentifiedItemForeColor = Color.Transparent;

        [DefaultValue(typeof(Color), "Transparent")]
        [SortedCategoryAttribute("Item Colours", 3)]
        [DisplayName("Unidentified Items")]
        [Description("Foreground Colour of Unidentified Items, use Transparent to ignore Unidentified Items")]
        [XmlIgnore]
        public Color UnidentifiedItemForeColor
        {
            get { return this._UnidentifiedItemForeColor; }
            set { UpdateSetting(ref this._UnidentifiedItemForeColor, value); }
        }

        /// <summary>
        /// Unidentified items have an entry in all four groups, while Blessed, Open, Read and
        /// Untakeable have no overlay flag.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement("UnidentifiedItemForeColor")]
        [DefaultValue("Transparent")]
        public string XML_UnidentifiedItemForeColor
        {
            get { return SerializableColourConverter.ToString(this.UnidentifiedItemForeColor); }
            set { this.UnidentifiedItemForeColor = SerializableColourConverter.FromString(value); }
        }

        private Color _LockedItemForeColor = Color.Transparent;

        [DefaultValue(typeof(Color), "Transparent")]
        [SortedCategoryAttribute("Item Colours", 3)]
        [DisplayName("Locked Items")]
        [Description("Foreground Colour of Locked Items, use Transparent to ignore Locked Items")]
        [XmlIgnore]
        public Color LockedItemForeColor
        {
            get { return this._LockedItemForeColor; }
            set { UpdateSetting(ref this._LockedItemForeColor, value); }
        }

        /// <summary>
        /// As with the other mirrors, a value written by hand into the XML is parsed by FromString
        /// and then passed to the Color setter.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement("LockedItemForeColor")]
        [DefaultValue("Transparent")]
        public string XML_LockedItem_ForeColor
        {
            get { return SerializableColourConverter.ToString(this.LockedItemForeColor); }
            set { this.LockedItemForeColor = SerializableColourConverter.FromString(value); }
        }

        private Color _ReadItemForeColor = Color.Transparent;

        [DefaultValue(typeof(Color), "Transparent")]
        [SortedCategoryAttribute("Item Colours", 3)]
        [DisplayName("Read Items")]
        [Description("Foreground Colour of Read Items, use Transparent to ignore Read Items")]
        [XmlIgnore]
        public Color ReadItemForeColor
        {
            get { return this._ReadItemForeColor; }
            set { UpdateSetting(ref this._ReadItemForeColor, value); }
        }

        /// <summary>
        /// The Read mirror keeps the XmlElement name ReadItemForeColor even though its C# name is
        /// XML_ReadItem_ForeColor.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement("ReadItemForeColor")]
        [DefaultValue("Transparent")]
        public string XML_ReadItem_ForeColor
        {
            get { return SerializableColourConverter.ToString(this.ReadItemForeColor); }
            set { this.ReadItemForeColor = SerializableColourConverter.FromString(value); }
        }

        private Color _UntakeableItemForeColor = Color.Transparent;

        [DefaultValue(typeof(Color), "Transparent")]
        [SortedCategoryAttribute("Item Colours", 3)]
        [DisplayName("Untakeable Items")]
        [Description("Foreground Colour of Untakeable Items, use Transparent to ignore Untakeable Items")]
        [XmlIgnore]
        public Color UntakeableItemForeColor
        {
            get { return this._UntakeableItemForeColor; }
            set { UpdateSetting(ref this._UntakeableItemForeColor, value); }
        }

        /// <summary>
        /// This is the last colour mirror; the font styles, formats and overlays after it need no
        /// mirror because XmlSerializer handles enums, strings and bools directly.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement("UntakeableItemForeColor")]
        [DefaultValue("Transparent")]
        public string XML_UntakeableItem_ForeColor
        {
            get { return SerializableColourConverter.ToString(this.UntakeableItemForeColor); }
            set { this.UntakeableItemForeColor = SerializableColourConverter.FromString(value); }
        }

        /// <summary>
        /// FontStyle is a flags enum, so a combination such as Bold | Italic is a valid value.
        /// XmlSerializer writes such combinations as space-separated names, for example "Bold
        /// Italic". These properties have no XmlIgnore and serialise under their own names, all in
        /// the "Item Font Styles" group with number 4.
        /// </summary>
        private FontStyle _AppliedItemFontStyle = FontStyle.Bold;

        [DefaultValue(FontStyle.Bold)]
        [SortedCategoryAttribute("Item Font Styles", 4)]
        [DisplayName("Applied Items")]
        [Description("Font Style of Applied Items")]
        public FontStyle AppliedItemFontStyle
        {
            get { return this._AppliedItemFontStyle; }
            set { UpdateSetting(ref this._AppliedItemFontStyle, value); }
        }

        /// <summary>
        /// With no initialiser, the field starts at the enum's zero value, FontStyle.Regular, which
        /// is exactly what DefaultValue(FontStyle.Regular) states. Adding an initialiser here means
        /// changing the attribute to match.
        /// </summary>
        private FontStyle _BlessedItemFontStyle;

        [DefaultValue(FontStyle.Regular)]
        [SortedCategoryAttribute("Item Font Styles", 4)]
        [DisplayName("Blessed Items")]
        [Description("Font Style of Blessed Items")]
        public FontStyle BlessedItemFontStyle
        {
            get { return this._BlessedItemFontStyle; }
            set { UpdateSetting(ref this._BlessedItemFontStyle, value); }
        }

        private FontStyle _CursedItemFontStyle;

        [DefaultValue(FontStyle.Regular)]
        [SortedCategoryAttribute("Item Font Styles", 4)]
        [DisplayName("Cursed Items")]
        [Description("Font Style of Cursed Items")]
        public FontStyle CursedItemFontStyle
        {
            get { return this._CursedItemFontStyle; }
            set { UpdateSetting(ref this._CursedItemFontStyle, value); }
        }

        private FontStyle _DamnedItemFontStyle;

        [DefaultValue(FontStyle.Regular)]
        [SortedCategoryAttribute("Item Font Styles", 4)]
        [DisplayName("Damned Items")]
        [Description("Font Style of Damned Items")]
        public FontStyle DamnedItemFontStyle
        {
            get { return this._DamnedItemFontStyle; }
            set { UpdateSetting(ref this._DamnedItemFontStyle, value); }
        }

        /// <summary>
        /// Only Applied (Bold) and Locked (Italic) have explicit font-style initialisers. Every
        /// other font-style field relies on the zero value being Regular.
        /// </summary>
        private FontStyle _LockedItemFontStyle = FontStyle.Italic;

        [DefaultValue(FontStyle.Italic)]
        [SortedCategoryAttribute("Item Font Styles", 4)]
        [DisplayName("Locked Items")]
        [Description("Font Style of Locked Items")]
        public FontStyle LockedItemFontStyle
        {
            get { return this._LockedItemFontStyle; }
            set { UpdateSetting(ref this._LockedItemFontStyle, value); }
        }

        /// <summary>
        /// Magic items get colour and font entries but keep Regular here, so by default only the
        /// SteelBlue colour sets them apart.
        /// </summary>
        private FontStyle _MagicItemFontStyle;

        [DefaultValue(FontStyle.Regular)]
        [SortedCategoryAttribute("Item Font Styles", 4)]
        [DisplayName("Magic Items")]
        [Description("Font Style of Magic Items")]
        public FontStyle MagicItemFontStyle
        {
            get { return this._MagicItemFontStyle; }
            set { UpdateSetting(ref this._MagicItemFontStyle, value); }
        }

        private FontStyle _OpenItemFontStyle;

        [DefaultValue(FontStyle.Regular)]
        [SortedCategoryAttribute("Item Font Styles", 4)]
        [DisplayName("Open Items")]
        [Description("Font Style of Open Items")]
        public FontStyle OpenItemFontStyle
        {
            get { return this._OpenItemFontStyle; }
            set { UpdateSetting(ref this._OpenItemFontStyle, value); }
        }

        private FontStyle _ReadItemFontStyle;

        [DefaultValue(FontStyle.Regular)]
        [SortedCategoryAttribute("Item Font Styles", 4)]
        [DisplayName("Read Items")]
        [Description("Font Style of Read Items")]
        public FontStyle ReadItemFontStyle
        {
            get { return this._ReadItemFontStyle; }
            set { UpdateSetting(ref this._ReadItemFontStyle, value); }
        }

        private FontStyle _UnidentifiedItemFontStyle;

        [DefaultValue(FontStyle.Regular)]
        [SortedCategoryAttribute("Item Font Styles", 4)]
        [DisplayName("Unidentified Items")]
        [Description("Font Style of Unidentified Items")]
        public FontStyle UnidentifiedItemFontStyle
        {
            get { return this._UnidentifiedItemFontStyle; }
            set { UpdateSetting(ref this._UnidentifiedItemFontStyle, value); }
        }

        /// <summary>
        /// Unpaid items differ from the default look only in colour (Goldenrod); their font, format
        /// and overlay all start at the plain values.
        /// </summary>
        private FontStyle _UnpaidItemFontStyle;

        [DefaultValue(FontStyle.Regular)]
        [SortedCategoryAttribute("Item Font Styles", 4)]
        [DisplayName("Unpaid Items")]
        [Description("Font Style of Unpaid Items")]
        public FontStyle UnpaidItemFontStyle
        {
            get { return this._UnpaidItemFontStyle; }
            set { UpdateSetting(ref this._UnpaidItemFontStyle, value); }
        }

        private FontStyle _UntakeableItemFontStyle;

        [DefaultValue(FontStyle.Regular)]
        [SortedCategoryAttribute("Item Font Styles", 4)]
        [DisplayName("Untakeable Items")]
        [Description("Font Style of Untakeable Items")]
        public FontStyle UntakeableItemFontStyle
        {
            get { return this._UntakeableItemFontStyle; }
            set { UpdateSetting(ref this._UntakeableItemFontStyle, value); }
        }

        /// <summary>
        /// The setter performs no check, so null or a format without {0} reaches UpdateSetting
        /// unchanged. The description treats {0} as the item name. If the consumer applies the
        /// format with string.Format, a stray brace such as "{x}" fails there, not here. All eleven
        /// formats share the "Item Text Formats" group with number 5.
        /// </summary>
        private string _AppliedItemTextFormat = "";

        [DefaultValue("")]
        [SortedCategoryAttribute("Item Text Formats", 5)]
        [DisplayName("Applied Items")]
        [Description("Text Format of Applied Items. Blank string is default, use {0} to indicate item name")]
        public string AppliedItemTextFormat
        {
            get { return this._AppliedItemTextFormat; }
            set { UpdateSetting(ref this._AppliedItemTextFormat, value); }
        }

        /// <summary>
        /// A blank initialiser and DefaultValue("") agree, so an untouched format is not written by
        /// XmlSerializer.
        /// </summary>
        private string _BlessedItemTextFormat = "";

        [DefaultValue("")]
        [SortedCategoryAttribute("Item Text Formats", 5)]
        [DisplayName("Blessed Items")]
        [Description("Text Format of Blessed Items. Blank string is default, use {0} to indicate item name")]
        public string BlessedItemTextFormat
        {
            get { return this._BlessedItemTextFormat; }
            set { UpdateSetting(ref this._BlessedItemTextFormat, value); }
        }

        private string _CursedItemTextFormat = "";

        [DefaultValue("")]
        [SortedCategoryAttribute("Item Text Formats", 5)]
        [DisplayName("Cursed Items")]
        [Description("Text Format of Cursed Items. Blank string is default, use {0} to indicate item name")]
        public string CursedItemTextFormat
        {
            get { return this._CursedItemTextFormat; }
            set { UpdateSetting(ref this._CursedItemTextFormat, value); }
        }

        private string _DamnedItemTextFormat = "";

        [DefaultValue("")]
        [SortedCategoryAttribute("Item Text Formats", 5)]
        [DisplayName("Damned Items")]
        [Description("Text Format of Damned Items. Blank string is default, use {0} to indicate item name")]
        public string DamnedItemTextFormat
        {
            get { return this._DamnedItemTextFormat; }
            set { UpdateSetting(ref this._DamnedItemTextFormat, value); }
        }

        /// <summary>
        /// Locked and Open are the only states with a non-blank format by default. Assuming
        /// string.Format and an item named "Chest", "{0} *" gives "Chest *", and the Open format
        /// below gives "Chest (Open)".
        /// </summary>
        private string _LockedItemTextFormat = "{0} *";

        [DefaultValue("{0} *")]
        [SortedCategoryAttribute("Item Text Formats", 5)]
        [DisplayName("Locked Items")]
        [Description("Text Format of Locked Items. Blank string is default, use {0} to indicate item name")]
        public string LockedItemTextFormat
        {
            get { return this._LockedItemTextFormat; }
            set { UpdateSetting(ref this._LockedItemTextFormat, value); }
        }

        private string _MagicItemTextFormat = "";

        [DefaultValue("")]
        [SortedCategoryAttribute("Item Text Formats", 5)]
        [DisplayName("Magic Items")]
        [Description("Text Format of Magic Items. Blank string is default, use {0} to indicate item name")]
        public string MagicItemTextFormat
        {
            get { return this._MagicItemTextFormat; }
            set { UpdateSetting(ref this._MagicItemTextFormat, value); }
        }

        /// <summary>
        /// DefaultValue repeats the initialiser's text character for character. A value that
        /// differs even slightly, such as "{0}  (Open)" with two spaces, counts as changed and is
        /// written out.
        /// </summary>
        private string _OpenItemTextFormat = "{0} (Open)";

        [DefaultValue("{0} (Open)")]
        [SortedCategoryAttribute("Item Text Formats", 5)]
        [DisplayName("Open Items")]
        [Description("Text Format of Open Items. Blank string is default, use {0} to indicate item name")]
        public string OpenItemTextFormat
        {
            get { return this._OpenItemTextFormat; }
            set { UpdateSetting(ref this._OpenItemTextFormat, value); }
        }

        private string _ReadItemTextFormat = "";

        [DefaultValue("")]
        [SortedCategoryAttribute("Item Text Formats", 5)]
        [DisplayName("Read Items")]
        [Description("Text Format of Read Items. Blank string is default, use {0} to indicate item name")]
        public string ReadItemTextFormat
        {
            get { return this._ReadItemTextFormat; }
            set { UpdateSetting(ref this._ReadItemTextFormat, value); }
        }

        private string _UnidentifiedItemTextFormat = "";

        [DefaultValue("")]
        [SortedCategoryAttribute("Item Text Formats", 5)]
        [DisplayName("Unidentified Items")]
        [Description("Text Format of Unidentified Items. Blank string is default, use {0} to indicate item name")]
        public string UnidentifiedItemTextFormat
        {
            get { return this._UnidentifiedItemTextFormat; }
            set { UpdateSetting(ref this._UnidentifiedItemTextFormat, value); }
        }

        /// <summary>
        /// Format text placed here is stored as typed; any escaping of literal braces ("{{" and
        /// "}}" under string.Format rules) is left to whoever enters the value.
        /// </summary>
        private string _UnpaidItemTextFormat = "";

        [DefaultValue("")]
        [SortedCategoryAttribute("Item Text Formats", 5)]
        [DisplayName("Unpaid Items")]
        [Description("Text Format of Unpaid Items. Blank string is default, use {0} to indicate item name")]
        public string UnpaidItemTextFormat
        {
            get { return this._UnpaidItemTextFormat; }
            set { UpdateSetting(ref this._UnpaidItemTextFormat, value); }
        }

        private string _UntakeableItemTextFormat = "";

        [DefaultValue("")]
        [SortedCategoryAttribute("Item Text Formats", 5)]
        [DisplayName("Untakeable Items")]
        [Description("Text Format of Untakeable Items. Blank string is default, use {0} to indicate item name")]
        public string UntakeableItemTextFormat
        {
            get { return this._UntakeableItemTextFormat; }
            set { UpdateSetting(ref this._UntakeableItemTextFormat, value); }
        }

        /// <summary>
        /// Overlay flags exist for seven states: Applied, Cursed, Damned, Locked, Magic,
        /// Unidentified and Unpaid. All of them sit in the "Item Icon Overlays" group with number
        /// 7, and a new flag should reuse that pair to group with them.
        /// </summary>
        private bool _AppliedItemOverlay = false;

        [DefaultValue(false)]
        [SortedCategoryAttribute("Item Icon Overlays", 7)]
        [DisplayName("Applied Items")]
        [Description("Display Icon Overlay for Applied Items")]
        public bool AppliedItemOverlay
        {
            get { return this._AppliedItemOverlay; }
            set { UpdateSetting(ref this._AppliedItemOverlay, value); }
        }

        private bool _CursedItemOverlay = false;

        [DefaultValue(false)]
        [SortedCategoryAttribute("Item Icon Overlays", 7)]
        [DisplayName("Cursed Items")]
        [Description("Display Icon Overlay for Cursed Items")]
        public bool CursedItemOverlay
        {
            get { return this._CursedItemOverlay; }
            set { UpdateSetting(ref this._CursedItemOverlay, value); }
        }

        private bool _DamnedItemOverlay = false;

        [DefaultValue(false)]
        [SortedCategoryAttribute("Item Icon Overlays", 7)]
        [DisplayName("Damned Items")]
        [Description("Display Icon Overlay for Damned Items")]
        public bool DamnedItemOverlay
        {
            get { return this._DamnedItemOverlay; }
            set { UpdateSetting(ref this._DamnedItemOverlay, value); }
        }

        /// <summary>
        /// Locked and Unidentified are the only overlays initialised to true; the other five start
        /// false, and each DefaultValue mirrors its initialiser.
        /// </summary>
        private bool _LockedItemOverlay = true;

        [DefaultValue(true)]
        [SortedCategoryAttribute("Item Icon Overlays", 7)]
        [DisplayName("Locked Items")]
        [Description("Display Icon Overlay for Locked Items")]
        public bool LockedItemOverlay
        {
            get { return this._LockedItemOverlay; }
            set { UpdateSetting(ref this._LockedItemOverlay, value); }
        }

        private bool _MagicItemOverlay = false;

        [DefaultValue(false)]
        [SortedCategoryAttribute("Item Icon Overlays", 7)]
        [DisplayName("Magic Items")]
        [Description("Display Icon Overlay for Applied Items")]
        public bool MagicItemOverlay
        {
            get { return this._MagicItemOverlay; }
            set { UpdateSetting(ref this._MagicItemOverlay, value); }
        }

        /// <summary>
        /// Since the default is true, XmlSerializer writes this flag only after it has been turned
        /// off, and a file without the element loads as true.
        /// </summary>
        private bool _UnidentifiedItemOverlay = true;

        [DefaultValue(true)]
        [SortedCategoryAttribute("Item Icon Overlays", 7)]
        [DisplayName("Unidentified Items")]
        [Description("Display Icon Overlay for Unidentified Items")]
        public bool UnidentifiedItemOverlay
        {
            get { return this._UnidentifiedItemOverlay; }
            set { UpdateSetting(ref this._UnidentifiedItemOverlay, value); }
        }

        /// <summary>
        /// As a bool, the flag has no null or invalid state, and UpdateSetting receives it the same
        /// way as the other settings.
        /// </summary>
        private bool _UnpaidItemOverlay = false;

        [DefaultValue(false)]
        [SortedCategoryAttribute("Item Icon Overlays", 7)]
        [DisplayName("Unpaid Items")]
        [Description("Display Icon Overlay for Unpaid Items")]
        public bool UnpaidItemOverlay
        {
            get { return this._UnpaidItemOverlay; }
            set { UpdateSetting(ref this._UnpaidItemOverlay, value); }
        }
        #endregion
    }
}
