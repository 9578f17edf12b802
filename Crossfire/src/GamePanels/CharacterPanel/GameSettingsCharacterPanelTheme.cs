/*
 * Holds the three colours used to highlight a character stat value: one for a bonus, one for a
 * penalty, and one for a bonus and penalty together. Each Color property is excluded from XML with
 * XmlIgnore, because XmlSerializer cannot round-trip System.Drawing.Color. A hidden string twin
 * named XML_ carries each colour instead, converted by SerializableColourConverter and written
 * under the Color property's name. Loading a saved string goes back through the Color setter, so
 * stored values pass through UpdateSetting exactly like edits made in the property grid.
 */
using Common.Drawing;
using Common.Settings;
using Common.WinForms;
using Crossfire.Properties;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

namespace Crossfire.GamePanels.CharacterPanel
{
    /// <summary>
    /// Makes StatBonus the property selected first when this page is shown in a property grid.
    /// </summary>
    [DefaultProperty("StatBonus")]
    public class GameSettingsCharacterPanelTheme : SettingsPage
    {
        public const string ID = "charactertheme";
    
        public override string SettingsDefaultGroupName     { get { return "Character Panel Theme";  } }
        public override string SettingsDefaultDisplayName   { get { return "Stat Highlighting"; }               }
     
        #region Bonus

        /// <summary>
        /// The DefaultValue must name the same colour as the field initializer; the property grid
        /// uses it to decide whether to show the value as changed and what Reset restores.
        /// </summary>
        [DefaultValue(typeof(Color), "SteelBlue")]
        [SortedCategory("Stat Highlight", 2)]
        [DisplayName("Bonus Colour")]
        [Description("Colour of stat value when it has a bonus. Transparent=Don't Highlight")]
        [XmlIgnore]
        public Color StatBonus
        {
            get { return this._StatBonus; }
            // The literal name passed here must equal the property name; the other two setters get
            // theirs from nameof.
            set { UpdateSetting(ref this._StatBonus, value, "StatBonus"); }
        }
        private Color _StatBonus = Color.SteelBlue;

        /// <summary>
        /// The DefaultValue of "SteelBlue" lets XmlSerializer omit the element when the converted
        /// string equals it, so a default colour is not written out.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(nameof(StatBonus))]
        [DefaultValue("SteelBlue")]
        public string XML_StatBonus
        {
            get { return SerializableColourConverter.ToString(this.StatBonus); }
            // Deserialization assigns the Color property, not the field, so the loaded value goes
            // through UpdateSetting.
            set { this.StatBonus = SerializableColourConverter.FromString(value); }
        }
        #endregion

        #region Penalty

        [DefaultValue(typeof(Color), "DarkRed")]
        [SortedCategory("Stat Highlight", 2)]
        [DisplayName("Penalty Colour")]
        [Description("Colour of stat value when it has a penalty. Transparent=Don't Highlight")]
        [XmlIgnore]
        public Color StatPenalty
        {
            get { return this._StatPenalty; }
            set { UpdateSetting(ref this._StatPenalty, value, nameof(StatPenalty)); }
        }
        private Color _StatPenalty = Color.DarkRed;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(nameof(StatPenalty))]
        [DefaultValue("DarkRed")]
        public string XML_StatPenalty
        {
            get { return SerializableColourConverter.ToString(this.StatPenalty); }
            set { this.StatPenalty = SerializableColourConverter.FromString(value); }
        }

        #endregion

        #region Bonus Penalty

        [DefaultValue(typeof(Color), "Orange")]
        [SortedCategory("Stat Highlight", 2)]
        [DisplayName("Bonus && Penalty Colour")]
        [Description("Colour of stat value when it has both a bonus and penalty that cancel each other out. Transparent=Don't Highlight")]
        [XmlIgnore]
        public Color StatBoth
        {
            get { return this._StatBoth; }
            set { UpdateSetting(ref this._StatBoth, value, nameof(StatBoth)); }
        }
        private Color _StatBoth = Color.Orange;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement(nameof(StatBoth))]
        [DefaultValue("Orange")]
        public string XML_StatBoth
        {
            get { return SerializableColourConverter.ToString(this.StatBoth); }
            set { this.StatBoth = SerializableColourConverter.FromString(value); }
        }

        #endregion    
    }
}
