/*
 * Holds the colour used for each named NDI colour in the message panel, as one settings page under
 * "Messages Panel Theme". Each colour has three parts. A private Color field holds its starting
 * value. A Color property is edited in the property grid and excluded from XML. A hidden string
 * twin carries the same value to and from XML through SerializableColourConverter. Every write,
 * whether from the grid or from loading XML, ends in UpdateSetting on the base SettingsPage.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using Common.Drawing;

namespace Crossfire.GamePanels.MessagePanel
{
    /// <summary>
    /// The property grid selects NDI_Black first when the page opens.
    /// </summary>
    [DefaultProperty(nameof(NDI_Black))]
    public class GameSettingsMessagesTheme : Common.Settings.SettingsPage
    {
        /// <summary>
        /// new hides an ID member inherited from SettingsPage, so code reading ID through this type
        /// gets this value, while code reading it through the base type still gets the base one.
        /// </summary>
        public new const string ID = "thememessage";

        /// <summary>
        /// These two strings are the group and page names the settings UI shows for this page.
        /// </summary>
        public override string SettingsDefaultGroupName => "Messages Panel Theme";
        public override string SettingsDefaultDisplayName => "Server Colours";

        /// <summary>
        /// The initializer is the starting colour; the DefaultValue on the property and the string
        /// DefaultValue on its XML twin must name the same colour, or the grid's Reset and
        /// XmlSerializer's omit-if-default check will disagree with it.
        /// </summary>
        private Color _NDI_Black = Color.Black;
        /// <summary>
        /// DefaultValue(typeof(Color), "Black") converts the string with Color's type converter,
        /// giving Color.Black to compare with the current value.
        /// </summary>
        [DefaultValue(typeof(Color), "Black")]
        [SortedCategoryAttribute("NDI Colour Mapping", 2)]
        [DisplayName("Black")]
        [Description("Colour of NDI Black messages")]
        [XmlIgnore]
        public Color NDI_Black
        {
            get => _NDI_Black;
            // The backing field is passed by ref so UpdateSetting can assign it itself; assigning
            // _NDI_Black directly would bypass UpdateSetting.
            set => UpdateSetting(ref _NDI_Black, value);
        }
        /// <summary>
        /// XmlSerializer writes this string under the element name NDI_Black in place of the
        /// XmlIgnore'd Color property, since a Color has no settable members to serialize;
        /// Browsable(false) and EditorBrowsable(Never) keep it out of the property grid and
        /// IntelliSense.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("NDI_Black")]
        [DefaultValue("Black")]
        public string XML_NDI_Black
        {
            // The getter converts the live Color on each read, so the XML always reflects the
            // current NDI_Black and no separate string field has to be kept in step.
            get => SerializableColourConverter.ToString(NDI_Black);
            // The setter goes through NDI_Black rather than the field, so a colour loaded from XML
            // passes through UpdateSetting exactly like one picked in the grid.
            set => NDI_Black = SerializableColourConverter.FromString(value);
        }

        /// <summary>
        /// White starts as Gainsboro rather than Color.White; the label stays White because it
        /// names the NDI colour, not the drawing colour.
        /// </summary>
        private Color _NDI_White = Color.Gainsboro;
        [DefaultValue(typeof(Color), "Gainsboro")]
        [SortedCategoryAttribute("NDI Colour Mapping", 2)]
        [DisplayName("White")]
        [Description("Colour of NDI White messages")]
        [XmlIgnore]
        public Color NDI_White
        {
            get => _NDI_White;
            set => UpdateSetting(ref _NDI_White, value);
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("NDI_White")]
        [DefaultValue("Gainsboro")]
        public string XML_NDI_White
        {
            get => SerializableColourConverter.ToString(NDI_White);
            set => NDI_White = SerializableColourConverter.FromString(value);
        }

        private Color _NDI_Navy = Color.Navy;
        [DefaultValue(typeof(Color), "Navy")]
        [SortedCategoryAttribute("NDI Colour Mapping", 2)]
        [DisplayName("Navy")]
        [Description("Colour of NDI Navy messages")]
        [XmlIgnore]
        public Color NDI_Navy
        {
            get => _NDI_Navy;
            set => UpdateSetting(ref _NDI_Navy, value);
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("NDI_Navy")]
        [DefaultValue("Navy")]
        public string XML_NDI_Navy
        {
            get => SerializableColourConverter.ToString(NDI_Navy);
            set => NDI_Navy = SerializableColourConverter.FromString(value);
        }

        private Color _NDI_Red = Color.Red;
        [DefaultValue(typeof(Color), "Red")]
        [SortedCategoryAttribute("NDI Colour Mapping", 2)]
        [DisplayName("Red")]
        [Description("Colour of NDI Red messages")]
        [XmlIgnore]
        public Color NDI_Red
        {
            get => _NDI_Red;
            set => UpdateSetting(ref _NDI_Red, value);
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("NDI_Red")]
        [DefaultValue("Red")]
        public string XML_NDI_Red
        {
            get => SerializableColourConverter.ToString(NDI_Red);
            set => NDI_Red = SerializableColourConverter.FromString(value);
        }

        private Color _NDI_Orange = Color.Orange;
        [DefaultValue(typeof(Color), "Orange")]
        [SortedCategoryAttribute("NDI Colour Mapping", 2)]
        [DisplayName("Orange")]
        [Description("Colour of NDI Orange messages")]
        [XmlIgnore]
        public Color NDI_Orange
        {
            get => _NDI_Orange;
            set => UpdateSetting(ref _NDI_Orange, value);
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("NDI_Orange")]
        [DefaultValue("Orange")]
        public string XML_NDI_Orange
        {
            get => SerializableColourConverter.ToString(NDI_Orange);
            set => NDI_Orange = SerializableColourConverter.FromString(value);
        }

        /// <summary>
        /// NDI Blue starts as DodgerBlue, and the same name appears in both DefaultValue attributes
        /// that follow.
        /// </summary>
        private Color _NDI_Blue = Color.DodgerBlue;
        [DefaultValue(typeof(Color), "DodgerBlue")]
        [SortedCategoryAttribute("NDI Colour Mapping", 2)]
        [DisplayName("Blue")]
        [Description("Colour of NDI Blue messages")]
        [XmlIgnore]
        public Color NDI_Blue
        {
            get => _NDI_Blue;
            set => UpdateSetting(ref _NDI_Blue, value);
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("NDI_Blue")]
        [DefaultValue("DodgerBlue")]
        public string XML_NDI_Blue
        {
            get => SerializableColourConverter.ToString(NDI_Blue);
            set => NDI_Blue = SerializableColourConverter.FromString(value);
        }

        private Color _NDI_DarkOrange = Color.DarkOrange;
        [DefaultValue(typeof(Color), "DarkOrange")]
        [SortedCategoryAttribute("NDI Colour Mapping", 2)]
        [DisplayName("DarkOrange")]
        [Description("Colour of NDI DarkOrange messages")]
        [XmlIgnore]
        public Color NDI_DarkOrange
        {
            get => _NDI_DarkOrange;
            set => UpdateSetting(ref _NDI_DarkOrange, value);
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("NDI_DarkOrange")]
        [DefaultValue("DarkOrange")]
        public string XML_NDI_DarkOrange
        {
            get => SerializableColourConverter.ToString(NDI_DarkOrange);
            set => NDI_DarkOrange = SerializableColourConverter.FromString(value);
        }

        private Color _NDI_Green = Color.SeaGreen;
        [DefaultValue(typeof(Color), "SeaGreen")]
        [SortedCategoryAttribute("NDI Colour Mapping", 2)]
        [DisplayName("Green")]
        [Description("Colour of NDI Green messages")]
        [XmlIgnore]
        public Color NDI_Green
        {
            get => _NDI_Green;
            set => UpdateSetting(ref _NDI_Green, value);
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("NDI_Green")]
        [DefaultValue("SeaGreen")]
        public string XML_NDI_Green
        {
            get => SerializableColourConverter.ToString(NDI_Green);
            set => NDI_Green = SerializableColourConverter.FromString(value);
        }

        /// <summary>
        /// Green and LightGreen start as SeaGreen and DarkSeaGreen; each DefaultValue string
        /// repeats its own initializer.
        /// </summary>
        private Color _NDI_LightGreen = Color.DarkSeaGreen;
        [DefaultValue(typeof(Color), "DarkSeaGreen")]
        [SortedCategoryAttribute("NDI Colour Mapping", 2)]
        [DisplayName("LightGreen")]
        [Description("Colour of NDI LightGreen messages")]
        [XmlIgnore]
        public Color NDI_LightGreen
        {
            get => _NDI_LightGreen;
            set => UpdateSetting(ref _NDI_LightGreen, value);
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("NDI_LightGreen")]
        [DefaultValue("DarkSeaGreen")]
        public string XML_NDI_LightGreen
        {
            get => SerializableColourConverter.ToString(NDI_LightGreen);
            set => NDI_LightGreen = SerializableColourConverter.FromString(value);
        }

        /// <summary>
        /// The NDI name is Grey but the System.Drawing member is Gray, so the default strings use
        /// Gray, the spelling KnownColor defines.
        /// </summary>
        private Color _NDI_Grey = Color.Gray;
        [DefaultValue(typeof(Color), "Gray")]
        [SortedCategoryAttribute("NDI Colour Mapping", 2)]
        [DisplayName("Grey")]
        [Description("Colour of NDI Grey messages")]
        [XmlIgnore]
        public Color NDI_Grey
        {
            get => _NDI_Grey;
            set => UpdateSetting(ref _NDI_Grey, value);
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("NDI_Grey")]
        [DefaultValue("Gray")]
        public string XML_NDI_Grey
        {
            get => SerializableColourConverter.ToString(NDI_Grey);
            set => NDI_Grey = SerializableColourConverter.FromString(value);
        }

        /// <summary>
        /// Brown starts as Sienna and Tan, further down, as Khaki; the display names keep the NDI
        /// names while the values are System.Drawing colours.
        /// </summary>
        private Color _NDI_Brown = Color.Sienna;
        [DefaultValue(typeof(Color), "Sienna")]
        [SortedCategoryAttribute("NDI Colour Mapping", 2)]
        [DisplayName("Brown")]
        [Description("Colour of NDI Brown messages")]
        [XmlIgnore]
        public Color NDI_Brown
        {
            get => _NDI_Brown;
            set => UpdateSetting(ref _NDI_Brown, value);
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("NDI_Brown")]
        [DefaultValue("Sienna")]
        public string XML_NDI_Brown
        {
            get => SerializableColourConverter.ToString(NDI_Brown);
            set => NDI_Brown = SerializableColourConverter.FromString(value);
        }

        private Color _NDI_Gold = Color.Gold;
        [DefaultValue(typeof(Color), "Gold")]
        [SortedCategoryAttribute("NDI Colour Mapping", 2)]
        [DisplayName("Gold")]
        [Description("Colour of NDI Gold messages")]
        [XmlIgnore]
        public Color NDI_Gold
        {
            get => _NDI_Gold;
            set => UpdateSetting(ref _NDI_Gold, value);
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("NDI_Gold")]
        [DefaultValue("Gold")]
        public string XML_NDI_Gold
        {
            get => SerializableColourConverter.ToString(NDI_Gold);
            set => NDI_Gold = SerializableColourConverter.FromString(value);
        }

        private Color _NDI_Tan = Color.Khaki;
        [DefaultValue(typeof(Color), "Khaki")]
        [SortedCategoryAttribute("NDI Colour Mapping", 2)]
        [DisplayName("Tan")]
        [Description("Colour of NDI Tan messages")]
        [XmlIgnore]
        public Color NDI_Tan
        {
            get => _NDI_Tan;
            set => UpdateSetting(ref _NDI_Tan, value);
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("NDI_Tan")]
        [DefaultValue("Khaki")]
        public string XML_NDI_Tan
        {
            get => SerializableColourConverter.ToString(NDI_Tan);
            // As in every pair above, the XML setter passes through the Color property, so adding
            // a new NDI colour means adding a field, a Color property and a matching XML_ string
            // property with the same element name.
            set => NDI_Tan = SerializableColourConverter.FromString(value);
        }

    }
}
