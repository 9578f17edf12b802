/*
 * Holds the spell panel's three highlight colours (attune, repel, deny) as a settings page edited
 * in a property grid and saved as XML. Each colour has a Color property for the grid, which
 * XmlSerializer skips, and a hidden string twin that XmlSerializer reads and writes through
 * SerializableColourConverter. Both paths end in the Color setter, so edits and loaded values
 * alike pass through the base class's UpdateSetting.
 */
using System.Drawing;
using System.Xml.Serialization;
using System.Windows.Forms;

using Crossfire;
using Common.Settings;
using Common.Drawing;
using System.ComponentModel;

namespace Crossfire.GamePanels.SpellPanel
{
	[DefaultProperty("SpellAttune")]
	public class GameSettingsSpellPanelTheme : SettingsPage
	{
		public const string ID = "spelltheme";
		public override string SettingsDefaultGroupName { get { return "Spell Panel Theme"; } }
		public override string SettingsDefaultDisplayName { get { return "Spell Highlighting"; } }

		/// <summary>
		/// The initial value must match the DefaultValue attribute, or the grid shows the starting
		/// colour as changed and a reset gives a different colour.
		/// </summary>
		private Color _SpellAttune = Color.Green;
		[DefaultValue(typeof(Color), "Green")]
		[SortedCategory("Spell Highlight", 2)]
		[DisplayName("Spell Attune")]
		[Description("Colour of spell when it is attuned. Transparent=Don't Highlight")]
		[XmlIgnore]
		public Color SpellAttune
		{
			get { return _SpellAttune; }
			set { UpdateSetting(ref _SpellAttune, value); }
		}
		/// <summary>
		/// Hidden from the grid and editors; XmlSerializer writes it as the SpellAttune element and
		/// omits it when the string equals the default "Green".
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[XmlElement("SpellAttune")]
		[DefaultValue("Green")]
		public string XML_SpellAttune
		{
			get { return SerializableColourConverter.ToString(this.SpellAttune); }
			// Assigns the Color property rather than the field, so loaded values reach
			// UpdateSetting just like grid edits.
			set { this.SpellAttune = SerializableColourConverter.FromString(value); }
		}

		/// <summary>
		/// Same pairing as SpellAttune: a Color for the grid and a string twin for XML.
		/// </summary>
		private Color _SpellRepel = Color.DarkRed;
		[DefaultValue(typeof(Color), "DarkRed")]
		[SortedCategory("Spell Highlight", 2)]
		[DisplayName("Spell Repel")]
		[Description("Colour of spell when it is repelled. Transparent=Don't Highlight")]
		[XmlIgnore]
		public Color SpellRepel
		{
			get { return _SpellRepel; }
			set { UpdateSetting(ref _SpellRepel, value); }
		}
		[Browsable(false)]
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[XmlElement("SpellRepel")]
		[DefaultValue("DarkRed")]
		public string XML_SpellRepel
		{
			get { return SerializableColourConverter.ToString(this.SpellRepel); }
			set { this.SpellRepel = SerializableColourConverter.FromString(value); }
		}

		/// <summary>
		/// Same pairing again, with SlateGray as the default on both the field and the attributes.
		/// </summary>
		private Color _SpellDeny = Color.SlateGray;
		[DefaultValue(typeof(Color), "SlateGray")]
		[SortedCategory("Spell Highlight", 2)]
		[DisplayName("Spell Deny")]
		[Description("Colour of spell when it is denied. Transparent=Don't Highlight")]
		[XmlIgnore]
		public Color SpellDeny
		{
			get { return _SpellDeny; }
			set { UpdateSetting(ref _SpellDeny, value); }
		}
		[Browsable(false)]
		[EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[XmlElement("SpellDeny")]
		[DefaultValue("SlateGray")]
		public string XML_SpellDeny
		{
			get { return SerializableColourConverter.ToString(this.SpellDeny); }
			set { this.SpellDeny = SerializableColourConverter.FromString(value); }
		}

	}
}
