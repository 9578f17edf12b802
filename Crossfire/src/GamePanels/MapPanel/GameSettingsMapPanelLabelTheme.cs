/*
 * Holds the map-label theme as a settings page. It covers whether label corners are rounded, how
 * large general and player labels may grow in map tiles, and whether player labels wrap. It also
 * holds a text colour, background colour and opacity for each label kind: player, party, dungeon
 * master, NPC, sign, say and chat. Every public setter hands its new value and a reference to the
 * matching private field to UpdateSetting from SettingsPage. Colour and SizeF properties are
 * marked XmlIgnore, and each has a hidden string twin that XmlSerializer reads and writes under
 * the visible property's element name, converting through SerializableColourConverter or the SizeF
 * TypeDescriptor converter.
 */
using Common.Drawing;
using Common.Settings;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

namespace Crossfire.GamePanels.MapPanel {
    /// <summary>
    /// A property grid showing this page starts with the player label text colour selected; nameof
    /// keeps the reference valid if that property is renamed.
    /// </summary>
    [DefaultProperty(nameof(PlayerLabelForegroundColour))]
    public class GameSettingsMapPanelLabelTheme : SettingsPage {
        /// <summary>
        /// Compile-time key for this page, readable without an instance.
        /// </summary>
        public const string ID = "thememaplabels";

        /// <summary>
        /// Group and display names this page reports through the SettingsPage overrides.
        /// </summary>
        public override string SettingsDefaultGroupName => "Map Panel Theme";
        public override string SettingsDefaultDisplayName => "Map Labels";

        // Default Label Size
        private const string DefaultLabelSizeStr = "3, 2";
        /// <summary>
        /// DefaultLabelSizeStr exists because attribute arguments must be constants and a SizeF is
        /// not. It has to stay equal to DefaultLabelSize: the DefaultValue attributes use the
        /// string, while the field initialiser uses the SizeF.
        /// </summary>
        private static SizeF DefaultLabelSize = new SizeF(3, 2);

        /// <summary>
        /// Each field initialiser carries the same value as its property's DefaultValue attribute.
        /// If one changes without the other, a saved value equal to the attribute default is left
        /// out of the file and then loads back as the initialiser instead.
        /// </summary>
        private bool _RoundedCorners = true;

        private SizeF _LabelMaximumSize = DefaultLabelSize;
        /// <summary>
        /// DefaultPlayerLabelSize is declared further down but is static, so it is already set when
        /// this instance initialiser runs, and the field starts at 2 by 1 tiles.
        /// </summary>
        private SizeF _PlayerLabelMaximumSize = DefaultPlayerLabelSize;
        private bool _WordWrapPlayerLabels;

        private Color _PlayerLabelForegroundColour = Color.Black;
        private Color _PlayerLabelBackgroundColour = Color.PaleGoldenrod;
        /// <summary>
        /// Opacities are percentages that the setters hold between 0 and 100. Player, party,
        /// dungeon master, NPC and sign labels start at 35; say and chat labels start at 60.
        /// </summary>
        private float _PlayerLabelOpacity = 35;
        private Color _PartyLabelForegroundColour = Color.Black;
        private Color _PartyLabelBackgroundColour = Color.PaleTurquoise;
        private float _PartyLabelOpacity = 35;
        private Color _DungeonMasterLabelForegroundColour = Color.Black;
        private Color _DungeonMasterLabelBackgroundColour = Color.Yellow;
        private float _DungeonMasterLabelOpacity = 35;
        private Color _NPCLabelForegroundColour = Color.Black;
        private Color _NPCLabelBackgroundColour = Color.LightGray;
        private float _NPCLabelOpacity = 35;
        private Color _SignLabelForegroundColour = Color.Black;
        private Color _SignLabelBackgroundColour = Color.GhostWhite;
        private float _SignLabelOpacity = 35;
        private Color _SayLabelForegroundColour = Color.Black;
        private Color _SayLabelBackgroundColour = Color.LightSkyBlue;
        private float _SayLabelOpacity = 60;
        private Color _ChatLabelForegroundColour = Color.Black;
        private Color _ChatLabelBackgroundColour = Color.LightSkyBlue;
        private float _ChatLabelOpacity = 60;

        /// <summary>
        /// The three general settings share the "Map Labels" category with sort value 1; the
        /// label-kind groups that follow use 2 to 5.
        /// </summary>
        [DefaultValue(true)]
        [SortedCategory("Map Labels", 1)]
        [DisplayName("Rounded Corners")]
        [Description("Use rounded corners for labels")]
        public bool RoundedCorners {
            get => _RoundedCorners;
            // A bool needs no conversion, so unlike the colour and size settings it has no hidden
            // string twin and XmlSerializer stores it directly.
            set => UpdateSetting(ref _RoundedCorners, value);
        }

        /// <summary>
        /// XmlIgnore keeps XmlSerializer off this SizeF, and the value is saved through
        /// XML_LabelMaximumSize instead. The size is in map tiles, so 3, 2 allows a label three
        /// tiles wide and two tall.
        /// </summary>
        [DefaultValue(typeof(SizeF), DefaultLabelSizeStr)]
        [SortedCategory("Map Labels", 1)]
        [DisplayName("Label Maximum Size")]
        [Description("Maximum Size of Labels, in map tiles (2, 1 would be a max width of 2 tiles, and a max height of 1 tile")]
        [XmlIgnore]
        public SizeF LabelMaximumSize {
            get => _LabelMaximumSize;
            set => UpdateSetting(ref _LabelMaximumSize, value);
        }

        /// <summary>
        /// Serialization twin of LabelMaximumSize, written under the element name LabelMaximumSize
        /// and hidden from the property grid and from IntelliSense. It stays public because
        /// XmlSerializer only handles public read-write properties. Because its DefaultValue is the
        /// string form, the element is left out when the text equals "3, 2".
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(nameof(LabelMaximumSize))]
        [DefaultValue(DefaultLabelSizeStr)]
        public string XML_LabelMaximumSize { 
            // The invariant culture keeps the list separator fixed at a comma, so SizeF(3, 2)
            // becomes "3, 2" on every machine and files read back the same regardless of regional
            // settings.
            get => TypeDescriptor.GetConverter(typeof(SizeF)).ConvertToInvariantString(LabelMaximumSize); 
            // Parsing goes through the public property, so a loaded size is stored via
            // UpdateSetting just like a user edit. Text the converter cannot parse makes it throw,
            // and that surfaces during deserialization.
            set => LabelMaximumSize = (SizeF)TypeDescriptor.GetConverter(typeof(SizeF)).ConvertFromInvariantString(value); 
        }

        private const string DefaultPlayerLabelSizeStr = "2, 1";
        /// <summary>
        /// Same constant-and-value pairing as the general label size, for player labels: 2, 1 means
        /// at most two tiles wide and one tile tall.
        /// </summary>
        private static SizeF DefaultPlayerLabelSize = new SizeF(2, 1);

        /// <summary>
        /// A separate size limit for player labels, saved through XML_PlayerLabelMaximumSize in the
        /// same way as LabelMaximumSize.
        /// </summary>
        [DefaultValue(typeof(SizeF), DefaultPlayerLabelSizeStr)]
        [SortedCategory("Map Labels", 1)]
        [DisplayName("Player Label Maximum Size")]
        [Description("Maximum Size of Player Labels, in map tiles (2, 1 would be a max width of 2 tiles, and a max height of 1 tile")]
        [XmlIgnore]
        public SizeF PlayerLabelMaximumSize {
            get => _PlayerLabelMaximumSize;
            set => UpdateSetting(ref _PlayerLabelMaximumSize, value);
        }

        /// <summary>
        /// Twin for PlayerLabelMaximumSize; the element is omitted from the file when the text
        /// equals "2, 1".
        /// </summary>
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement(nameof(PlayerLabelMaximumSize))]
        [DefaultValue(DefaultPlayerLabelSizeStr)]
        public string XML_PlayerLabelMaximumSize { 
            get => TypeDescriptor.GetConverter(typeof(SizeF)).ConvertToInvariantString(PlayerLabelMaximumSize); 
            set => PlayerLabelMaximumSize = (SizeF)TypeDescriptor.GetConverter(typeof(SizeF)).ConvertFromInvariantString(value); 
        }

        /// <summary>
        /// Off by default and serialized as a plain bool, with no string twin.
        /// </summary>
        [DefaultValue(false)]
        [SortedCategory("Map Labels", 1)]
        [DisplayName("Word Wrap Player Labels")]
        [Description("Word Wrap Player Labels and allow multi-line player labels")]
        public bool WordWrapPlayerLabels {
            get => _WordWrapPlayerLabels;
            set => UpdateSetting(ref _WordWrapPlayerLabels, value);
        }

        // PlayerLabel

        [DefaultValue(typeof(Color), nameof(Color.Black))]
        [SortedCategory("Player Label Theme", 2)]
        [DisplayName("Player Label Text Colour")]
        [Description("Text Colour of Player Labels")]
        [XmlIgnore]
        public Color PlayerLabelForegroundColour {
            get => _PlayerLabelForegroundColour;
            // Every colour, size and opacity setter follows this shape: the value and a reference
            // to its backing field go to UpdateSetting. Edits from the property grid, from code
            // and from loading XML therefore all take the same path.
            set => UpdateSetting(ref _PlayerLabelForegroundColour, value);
        }
        /// <summary>
        /// Colour twin pattern used for every label colour, since XmlSerializer cannot round-trip a
        /// Color directly. The value is written as text from SerializableColourConverter.ToString
        /// under the visible property's element name, then read back with FromString through the
        /// public setter. DefaultValue holds the colour name, so the element is omitted only when
        /// the converted text equals that name.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement(nameof(PlayerLabelForegroundColour))]
        [DefaultValue(nameof(Color.Black))]
        public string XML_PlayerLabelForegroundColour { get => SerializableColourConverter.ToString(PlayerLabelForegroundColour); set => PlayerLabelForegroundColour = SerializableColourConverter.FromString(value); }

        /// <summary>
        /// The description gives Transparent as meaning no background; this setter treats
        /// Transparent like any other colour.
        /// </summary>
        [DefaultValue(typeof(Color), nameof(Color.PaleGoldenrod))]
        [SortedCategory("Player Label Theme", 2)]
        [DisplayName("Player Label Background Colour")]
        [Description("Background Colour of Player Labels. Transparent=No background")]
        [XmlIgnore]
        public Color PlayerLabelBackgroundColour {
            get => _PlayerLabelBackgroundColour;
            set => UpdateSetting(ref _PlayerLabelBackgroundColour, value);
        }
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement(nameof(PlayerLabelBackgroundColour))]
        [DefaultValue(nameof(Color.PaleGoldenrod))]
        public string XML_PlayerLabelBackgroundColour { get => SerializableColourConverter.ToString(PlayerLabelBackgroundColour); set => PlayerLabelBackgroundColour = SerializableColourConverter.FromString(value); }

        /// <summary>
        /// Opacity is a float with no string twin and is serialized directly. Its DefaultValue is a
        /// float literal so that it compares equal to the 35 in the field initialiser.
        /// </summary>
        [DefaultValue(35.0f)]
        [SortedCategory("Player Label Theme", 2)]
        [DisplayName("Player Label Opacity")]
        [Description("Opacity Percent (0-100): 0=Transparent, 100=Fully Opaque")]
        public float PlayerLabelOpacity {
            get => _PlayerLabelOpacity;
            // Clamping happens before UpdateSetting, so out-of-range input is stored at the
            // nearest bound. For example, 150 gives Min(100, 150) = 100, then Max(0, 100) = 100;
            // -5 gives Min(100, -5) = -5, then Max(0, -5) = 0. NaN passes through unclamped,
            // because Math.Min and Math.Max return NaN when either argument is NaN.
            set => UpdateSetting(ref _PlayerLabelOpacity, Math.Max(0, Math.Min(100, value)));
        }

        // PartyLabel

        [DefaultValue(typeof(Color), nameof(Color.Black))]
        [SortedCategory("Player Label Theme", 2)]
        [DisplayName("Party Label Text Colour")]
        [Description("Text Colour of Party Labels")]
        [XmlIgnore]
        public Color PartyLabelForegroundColour {
            get => _PartyLabelForegroundColour;
            set => UpdateSetting(ref _PartyLabelForegroundColour, value);
        }
        /// <summary>
        /// Party label colours use the same twin pattern and sort under the player label category,
        /// so they are grouped with player and dungeon master labels.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement(nameof(PartyLabelForegroundColour))]
        [DefaultValue(nameof(Color.Black))]
        public string XML_PartyLabelForegroundColour { get => SerializableColourConverter.ToString(PartyLabelForegroundColour); set => PartyLabelForegroundColour = SerializableColourConverter.FromString(value); }

        [DefaultValue(typeof(Color), nameof(Color.PaleTurquoise))]
        [SortedCategory("Player Label Theme", 2)]
        [DisplayName("Party Label Background Colour")]
        [Description("Background Colour of Party Labels. Transparent=No background")]
        [XmlIgnore]
        public Color PartyLabelBackgroundColour
        {
            get => _PartyLabelBackgroundColour;
            set => UpdateSetting(ref _PartyLabelBackgroundColour, value);
        }
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement(nameof(PartyLabelBackgroundColour))]
        [DefaultValue(nameof(Color.PaleTurquoise))]
        public string XML_PartyLabelBackgroundColour { get => SerializableColourConverter.ToString(PartyLabelBackgroundColour); set => PartyLabelBackgroundColour = SerializableColourConverter.FromString(value); }

        [DefaultValue(35.0f)]
        [SortedCategory("Player Label Theme", 2)]
        [DisplayName("Party Label Opacity")]
        [Description("Opacity Percent (0-100): 0=Transparent, 100=Fully Opaque")]
        public float PartyLabelOpacity {
            get => _PartyLabelOpacity;
            // Same clamp as PlayerLabelOpacity: 35 stays 35 and 101 becomes 100.
            set => UpdateSetting(ref _PartyLabelOpacity, Math.Max(0, Math.Min(100, value)));
        }

        // DungeonMasterLabel

        [DefaultValue(typeof(Color), nameof(Color.Black))]
        [SortedCategory("Player Label Theme", 2)]
        [DisplayName("Dungeon Master Label Text Colour")]
        [Description("Text Colour of Dungeon Master Labels")]
        [XmlIgnore]
        public Color DungeonMasterLabelForegroundColour {
            get => _DungeonMasterLabelForegroundColour;
            set => UpdateSetting(ref _DungeonMasterLabelForegroundColour, value);
        }
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement(nameof(DungeonMasterLabelForegroundColour))]
        [DefaultValue(nameof(Color.Black))]
        public string XML_DungeonMasterLabelForegroundColour { get => SerializableColourConverter.ToString(DungeonMasterLabelForegroundColour); set => DungeonMasterLabelForegroundColour = SerializableColourConverter.FromString(value); }

        /// <summary>
        /// Dungeon master labels differ from player and party labels only in their default
        /// background, Yellow.
        /// </summary>
        [DefaultValue(typeof(Color), nameof(Color.Yellow))]
        [SortedCategory("Player Label Theme", 2)]
        [DisplayName("Dungeon Master Label Background Colour")]
        [Description("Background Colour of Dungeon Master Labels. Transparent=No background")]
        [XmlIgnore]
        public Color DungeonMasterLabelBackgroundColour {
            get => _DungeonMasterLabelBackgroundColour;
            set => UpdateSetting(ref _DungeonMasterLabelBackgroundColour, value);
        }
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement(nameof(DungeonMasterLabelBackgroundColour))]
        [DefaultValue(nameof(Color.Yellow))]
        public string XML_DungeonMasterLabelBackgroundColour { get => SerializableColourConverter.ToString(DungeonMasterLabelBackgroundColour); set => DungeonMasterLabelBackgroundColour = SerializableColourConverter.FromString(value); }

        [DefaultValue(35.0f)]
        [SortedCategory("Player Label Theme", 2)]
        [DisplayName("Dungeon Master Label Opacity")]
        [Description("Opacity Percent (0-100): 0=Transparent, 100=Fully Opaque")]
        public float DungeonMasterLabelOpacity {
            get => _DungeonMasterLabelOpacity;
            set => UpdateSetting(ref _DungeonMasterLabelOpacity, Math.Max(0, Math.Min(100, value)));
        }

        // NPCLabel

        [DefaultValue(typeof(Color), nameof(Color.Black))]
        [SortedCategory("NPC Label Theme", 3)]
        [DisplayName("NPC Label Text Colour")]
        [Description("Text Colour of NPC Labels")]
        [XmlIgnore]
        public Color NPCLabelForegroundColour {
            get => _NPCLabelForegroundColour;
            set => UpdateSetting(ref _NPCLabelForegroundColour, value);
        }
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement(nameof(NPCLabelForegroundColour))]
        [DefaultValue(nameof(Color.Black))]
        public string XML_NPCLabelForegroundColour { get => SerializableColourConverter.ToString(NPCLabelForegroundColour); set => NPCLabelForegroundColour = SerializableColourConverter.FromString(value); }

        /// <summary>
        /// NPC label settings form their own category with sort value 3, and their background
        /// starts as LightGray.
        /// </summary>
        [DefaultValue(typeof(Color), nameof(Color.LightGray))]
        [SortedCategory("NPC Label Theme", 3)]
        [DisplayName("NPC Label Background Colour")]
        [Description("Background Colour of NPC Labels. Transparent=No background")]
        [XmlIgnore]
        public Color NPCLabelBackgroundColour
        {
            get => _NPCLabelBackgroundColour;
            set => UpdateSetting(ref _NPCLabelBackgroundColour, value);
        }
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement(nameof(NPCLabelBackgroundColour))]
        [DefaultValue(nameof(Color.LightGray))]
        public string XML_NPCLabelBackgroundColour { get => SerializableColourConverter.ToString(NPCLabelBackgroundColour); set => NPCLabelBackgroundColour = SerializableColourConverter.FromString(value); }

        [DefaultValue(35.0f)]
        [SortedCategory("NPC Label Theme", 3)]
        [DisplayName("NPC Label Opacity")]
        [Description("Opacity Percent (0-100): 0=Transparent, 100=Fully Opaque")]
        public float NPCLabelOpacity {
            get => _NPCLabelOpacity;
            set => UpdateSetting(ref _NPCLabelOpacity, Math.Max(0, Math.Min(100, value)));
        }

        // SignLabel

        [DefaultValue(typeof(Color), nameof(Color.Black))]
        [SortedCategory("Sign Label Theme", 4)]
        [DisplayName("Sign Label Text Colour")]
        [Description("Text Colour of Sign Labels")]
        [XmlIgnore]
        public Color SignLabelForegroundColour {
            get => _SignLabelForegroundColour;
            set => UpdateSetting(ref _SignLabelForegroundColour, value);
        }
        /// <summary>
        /// Sign labels are category 4, with black text on a GhostWhite background by default.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement(nameof(SignLabelForegroundColour))]
        [DefaultValue(nameof(Color.Black))]
        public string XML_SignLabelForegroundColour { get => SerializableColourConverter.ToString(SignLabelForegroundColour); set => SignLabelForegroundColour = SerializableColourConverter.FromString(value); }

        [DefaultValue(typeof(Color), nameof(Color.GhostWhite))]
        [SortedCategory("Sign Label Theme", 4)]
        [DisplayName("Sign Label Background Colour")]
        [Description("Background Colour of Sign Labels. Transparent=No background")]
        [XmlIgnore]
        public Color SignLabelBackgroundColour
        {
            get => _SignLabelBackgroundColour;
            set => UpdateSetting(ref _SignLabelBackgroundColour, value);
        }
        /// <summary>
        /// The C# name drops "Label", but the XmlElement attribute fixes the element name as
        /// SignLabelBackgroundColour, matching the other colours. The file format follows the
        /// attribute, so renaming this property leaves saved files readable, whereas changing the
        /// attribute would not.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement(nameof(SignLabelBackgroundColour))]
        [DefaultValue(nameof(Color.GhostWhite))]
        public string XML_SignBackgroundColour { get => SerializableColourConverter.ToString(SignLabelBackgroundColour); set => SignLabelBackgroundColour = SerializableColourConverter.FromString(value); }

        [DefaultValue(35.0f)]
        [SortedCategory("Sign Label Theme", 4)]
        [DisplayName("Sign Label Opacity")]
        [Description("Opacity Percent (0-100): 0=Transparent, 100=Fully Opaque")]
        public float SignLabelOpacity {
            get => _SignLabelOpacity;
            set => UpdateSetting(ref _SignLabelOpacity, Math.Max(0, Math.Min(100, value)));
        }

        // SayLabel

        [DefaultValue(typeof(Color), nameof(Color.Black))]
        [SortedCategory("Communication Label Theme", 5)]
        [DisplayName("Say Label Text Colour")]
        [Description("Text Colour of Say Labels")]
        [XmlIgnore]
        public Color SayLabelForegroundColour {
            get => _SayLabelForegroundColour;
            set => UpdateSetting(ref _SayLabelForegroundColour, value);
        }
        /// <summary>
        /// Say and chat labels share category 5 and the same colour defaults: black text on
        /// LightSkyBlue.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement(nameof(SayLabelForegroundColour))]
        [DefaultValue(nameof(Color.Black))]
        public string XML_SayLabelForegroundColour { get => SerializableColourConverter.ToString(SayLabelForegroundColour); set => SayLabelForegroundColour = SerializableColourConverter.FromString(value); }

        [DefaultValue(typeof(Color), nameof(Color.LightSkyBlue))]
        [SortedCategory("Communication Label Theme", 5)]
        [DisplayName("Say Label Background Colour")]
        [Description("Background Colour of Say Labels. Transparent=No background")]
        [XmlIgnore]
        public Color SayLabelBackgroundColour {
            get => _SayLabelBackgroundColour;
            set => UpdateSetting(ref _SayLabelBackgroundColour, value);
        }
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement(nameof(SayLabelBackgroundColour))]
        [DefaultValue(nameof(Color.LightSkyBlue))]
        public string XML_SayLabelBackgroundColour { get => SerializableColourConverter.ToString(SayLabelBackgroundColour); set => SayLabelBackgroundColour = SerializableColourConverter.FromString(value); }

        /// <summary>
        /// Say and chat opacities start at 60 rather than 35, so by default these labels are more
        /// opaque than the other kinds.
        /// </summary>
        [DefaultValue(60.0f)]
        [SortedCategory("Communication Label Theme", 5)]
        [DisplayName("Say Label Opacity")]
        [Description("Opacity Percent (0-100): 0=Transparent, 100=Fully Opaque")]
        public float SayLabelOpacity {
            get => _SayLabelOpacity;
            set => UpdateSetting(ref _SayLabelOpacity, Math.Max(0, Math.Min(100, value)));
        }

        // ChatLabel

        [DefaultValue(typeof(Color), nameof(Color.Black))]
        [SortedCategory("Communication Label Theme", 5)]
        [DisplayName("Chat Label Text Colour")]
        [Description("Text Colour of Chat Labels")]
        [XmlIgnore]
        public Color ChatLabelForegroundColour {
            get => _ChatLabelForegroundColour;
            set => UpdateSetting(ref _ChatLabelForegroundColour, value);
        }
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement(nameof(ChatLabelForegroundColour))]
        [DefaultValue(nameof(Color.Black))]
        public string XML_ChatLabelForegroundColour { get => SerializableColourConverter.ToString(ChatLabelForegroundColour); set => ChatLabelForegroundColour = SerializableColourConverter.FromString(value); }

        /// <summary>
        /// Same default background as say labels, but the two colours remain separately adjustable
        /// and separately saved.
        /// </summary>
        [DefaultValue(typeof(Color), nameof(Color.LightSkyBlue))]
        [SortedCategory("Communication Label Theme", 5)]
        [DisplayName("Chat Label Background Colour")]
        [Description("Background Colour of Chat Labels. Transparent=No background")]
        [XmlIgnore]
        public Color ChatLabelBackgroundColour {
            get => _ChatLabelBackgroundColour;
            set => UpdateSetting(ref _ChatLabelBackgroundColour, value);
        }
        [Browsable(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [XmlElement(nameof(ChatLabelBackgroundColour))]
        [DefaultValue(nameof(Color.LightSkyBlue))]
        public string XML_ChatLabelBackgroundColour { get => SerializableColourConverter.ToString(ChatLabelBackgroundColour); set => ChatLabelBackgroundColour = SerializableColourConverter.FromString(value); }

        [DefaultValue(60.0f)]
        [SortedCategory("Communication Label Theme", 5)]
        [DisplayName("Chat Label Opacity")]
        [Description("Opacity Percent (0-100): 0=Transparent, 100=Fully Opaque")]
        public float ChatLabelOpacity {
            get => _ChatLabelOpacity;
            // Last of the clamped opacities. As with the others, a file value such as 250 loads as
            // 100, because XmlSerializer assigns through this setter.
            set => UpdateSetting(ref _ChatLabelOpacity, Math.Max(0, Math.Min(100, value)));
        }
    }
}
