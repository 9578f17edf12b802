using static Crossfire.GameInstance;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Xml.Serialization;
using Common.Settings;
using Common.WinForms;

namespace Crossfire.GameSettings
{
    /// <summary>
    /// No DefaultProperty is given, so the grid decides for itself which row is selected first.
    /// </summary>
    public class GameSettingsServer : SettingsPage
    {
        public const string ID = "server";
        public override string SettingsDefaultGroupName { get => "Server Setup"; }
        public override string SettingsDefaultDisplayName { get => "Default Options"; }

        /// <summary>
        /// Zero is both the field default and the built-in tileset. Any other number only has
        /// meaning for the connected server.
        /// </summary>
        private int _FaceSet;
        /// <summary>
        /// A custom set of game tiles
        /// </summary>
        /// <seealso cref="Crossfire.GameInstance"/>
        [DefaultValue(typeof(int), "0")]
        [SortedCategory("Default Server Options", 2)]
        [DisplayName("Face Set")]
        [Description("Changes the tileset. 0 = Default. Other tilesets are server dependent. Changing this setting requires a reconnect to take effect.")]
        public int FaceSet
        {
            get { return _FaceSet; }
            set { UpdateSetting(ref _FaceSet, value); }
        }

        private bool _Darkness = true;
        /// <summary>
        /// Whether to request darkness information (from magic lights and darkness) from the server
        /// </summary>
        /// <seealso cref="Crossfire.GameInstance"/>
        [DefaultValue(true)]
        [SortedCategory("Default Server Options", 2)]
        [Description("Use Darkness information. Changing this setting requires a reconnect to take effect.")]
        public bool Darkness
        {
            get { return _Darkness; }
            set { UpdateSetting(ref _Darkness, value); }
        }

        /// <summary>
        /// Left uninitialized, this holds the enum's zero value, which has to stay the "None"
        /// member named in DefaultValue or the two will disagree.
        /// </summary>
        private AudioSetttings _Audio;
        /// <summary>
        /// Audio setting. Unsupported.
        /// </summary>
        /// <seealso cref="Crossfire.GameInstance"/>
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [DefaultValue(typeof(AudioSetttings), "None")]
        [SortedCategory("Default Server Options", 2)]
        [DisplayName("Audio Settings")]
        [Description("Note: Audio is not currently supported. Changing this setting requires a reconnect to take effect.")]
        public AudioSetttings Audio
        {
            get { return _Audio; }
            set { UpdateSetting(ref _Audio, value); }
        }

        /// <summary>
        /// Per the description, 0 means unlimited and 1 to 3 behave unexpectedly. Nothing here
        /// rejects those values.
        /// </summary>
        private int _NumLookObjects;
        /// <summary>
        /// How many inventory items to send to the client (for item paging)
        /// </summary>
        /// <seealso cref="Crossfire.GameInstance"/>
        [DefaultValue(0)]
        [SortedCategory("Default Server Options", 2)]
        [DisplayName("Number of Look Objects")]
        [Description("Number of objects per inventory look window (container) page, 0 = unlimited, 1-3=unexpected behaviour, 4+ = show paged item")]
        public int NumLookObjects
        {
            get { return _NumLookObjects; }
            set { UpdateSetting(ref _NumLookObjects, value); }
        }

        /// <summary>
        /// Size is excluded from XML serialization; XML_MapSize carries it as text instead.
        /// </summary>
        private Size _MapSize = new Size(11, 11);
        /// <summary>
        /// The dimensions of the viewing area to receieve, in tiles
        /// </summary>
        /// <seealso cref="Crossfire.GameInstance"/>
        [DefaultValue(typeof(Size), "11, 11")]
        [SortedCategory("Default Server Options", 2)]
        [DisplayName("Map Size")]
        [Description("Size of map viewport in tiles. Sent to the server on connect, unless RequestMaximumMapSize is false.")]
        [XmlIgnore]
        public Size MapSize { get => _MapSize; 
            set
            {
                UpdateSetting(ref _MapSize, value);
            }
        }

        /// <summary>
        /// Hidden serialization proxy written under the element name "MapSize". It converts with
        /// the invariant culture so a saved value such as "11, 11" reads the same under any locale.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("MapSize")]
        [DefaultValue("11, 11")]
        public string XML_MapSize
        {
            get
            {
                return TypeDescriptor.GetConverter(typeof(Size)).ConvertToInvariantString(MapSize);
            }
            set
            {
                // Going through MapSize, not the field, sends the loaded value through
                // UpdateSetting. A string that cannot be parsed throws from the converter.
                MapSize = (Size)TypeDescriptor.GetConverter(typeof(Size)).ConvertFromInvariantString(value);
            }
        }

        /// <summary>
        /// Maximum takes the server's reported maximum, so MapSize is used only in the
        /// explicit mode.
        /// </summary>
        private MapSizeModes _MapSizeMode = MapSizeModes.Maximum;
        /// <summary>
        /// How to set the size of the client viewport on the server
        /// </summary>
        /// <seealso cref="Crossfire.GameInstance"/>
        [DefaultValue(MapSizeModes.Maximum)]
        [SortedCategory("Default Server Options", 2)]
        [DisplayName("Map Size Mode")]
        [Description("During server connect, either request the maximum map size and set the mapsize to the returned maximum, set an explicit map size value, or don't set any mapsize. Note that very old servers do not support requesting the map size.")]
        public MapSizeModes MapSizeMode
        {
            get { return _MapSizeMode; }
            set { UpdateSetting(ref _MapSizeMode, value); }
        }
    }
}
