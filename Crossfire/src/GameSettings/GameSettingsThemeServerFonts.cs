/*
 * Maps four kinds of server-sent message text (fixed width, arcane, handwriting and strange) to
 * the font family used to display each. Only a family name is stored for each kind, as a string,
 * so size and style are not part of these settings. Each property has InstalledFontNameConverter
 * as its TypeConverter, and each setter passes its field to the inherited UpdateSetting.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using Common.Settings;
using Common.WinForms;
using WeifenLuo.WinFormsUI.Docking;

namespace Crossfire.GameSettings
{
    [DefaultProperty("FixedFont")]
    public class GameSettingsThemeServerFonts : SettingsPage
    {
        public const string ID = "themeserverfonts";
        public override string SettingsDefaultGroupName { get => "Client Theme"; }
        public override string SettingsDefaultDisplayName { get => "Server Fonts"; }

        /// <summary>
        /// The setter does not check that the named family exists, so any string assigned is kept
        /// exactly as given.
        /// </summary>
        private string _FixedFont = "Courier New";
        /// <summary>
        /// The font name to use for FixedWidthText
        /// </summary>
        /// <seealso cref="Crossfire.GameInstance"/>
        /// <seealso cref="FontMap"/>
        [TypeConverter(typeof(InstalledFontNameConverter))]
        [DefaultValue("Courier New")]
        [SortedCategory("Font Mapping", 3)]
        [DisplayName("Fixed Font")]
        [Description("Font to use for fixed width messages")]
        public string FixedFont
        {
            get { return _FixedFont; }
            set { UpdateSetting(ref _FixedFont, value); }
        }

        /// <summary>
        /// The decorative kinds below follow the same pattern: a string field, a matching
        /// DefaultValue and a converter. The name stored is the name shown.
        /// </summary>
        private string _ArcaneFont = "Gabriola";
        /// <summary>
        /// The font name to use for ArcaneText
        /// </summary>
        /// <seealso cref="Crossfire.GameInstance"/>
        /// <seealso cref="FontMap"/>
        [TypeConverter(typeof(InstalledFontNameConverter))]
        [DefaultValue("Gabriola")]
        [SortedCategory("Font Mapping", 3)]
        [DisplayName("Arcane Font")]
        [Description("Font to use for arcane messages")]
        public string ArcaneFont
        {
            get { return _ArcaneFont; }
            set { UpdateSetting(ref _ArcaneFont, value); }
        }

        private string _HandwritingFont = "Segoe Script";
        /// <summary>
        /// The font name to use for HandwritingText
        /// </summary>
        /// <seealso cref="Crossfire.GameInstance"/>
        /// <seealso cref="FontMap"/>
        [TypeConverter(typeof(InstalledFontNameConverter))]
        [DefaultValue("Segoe Script")]
        [SortedCategory("Font Mapping", 3)]
        [DisplayName("Handwriting Font")]
        [Description("Font to use for handwriting messages")]
        public string HandwritingFont
        {
            get { return _HandwritingFont; }
            set { UpdateSetting(ref _HandwritingFont, value); }
        }

        /// <summary>
        /// Each default is written both in the field initializer and in DefaultValue. Changing one
        /// without the other leaves a fresh page out of step with what DefaultValue-aware tools
        /// treat as the default.
        /// </summary>
        private string _StrangeFont = "Microsoft PhagsPa";
        /// <summary>
        /// The font name to use for StrangeText
        /// </summary>
        /// <seealso cref="Crossfire.GameInstance"/>
        /// <seealso cref="FontMap"/>
        [TypeConverter(typeof(InstalledFontNameConverter))]
        [DefaultValue("Microsoft PhagsPa")]
        [SortedCategory("Font Mapping", 3)]
        [DisplayName("Strange Font")]
        [Description("Font to use for strange messages")]
        public string StrangeFont
        {
            get { return _StrangeFont; }
            set { UpdateSetting(ref _StrangeFont, value); }
        }
    }
}
