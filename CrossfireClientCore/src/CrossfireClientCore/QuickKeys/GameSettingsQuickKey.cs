/*
 * Holds the settings for one quick key: the command to send, an optional title and a face number.
 * All three go through the base UpdateSetting on assignment. LocalCommand and IsEmpty are excluded
 * from XML, so only those three values are saved.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Common.Settings;
using Common.WinForms.Editors;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace CrossfireClientCore.QuickKeys
{
    public class GameSettingsQuickKey : SettingsPage
    {
        [SortedCategory("General", 1)]
        [DefaultValue("")]
        [DisplayName("Command")]
        [Description("Command to run when the QuickKey is clicked. Use ; to delimit commands.")]
        [Editor(typeof(SemicolonDelimitedStringEditor), typeof(UITypeEditor))]
        public string QuickKeyCommand
        {
            get { return _QuickKeyCommand; }
            // The setter hands the field by reference to the base UpdateSetting instead of
            // assigning it directly; the other setters follow the same pattern.
            set { UpdateSetting(ref _QuickKeyCommand, value); }
        }
        /// <summary>
        /// The starting value matches DefaultValue(""), so a new quick key starts empty.
        /// </summary>
        private string _QuickKeyCommand = "";

        [SortedCategory("Display", 3)]
        [DefaultValue("")]
        [DisplayName("Title")]
        [Description("Title of the QuickKey. If blank, will display the command")]
        [Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        public string QuickKeyTitle
        {
            get { return _QuickKeyTitle; }
            set { UpdateSetting(ref _QuickKeyTitle, value); }
        }
        private string _QuickKeyTitle = "";

        [SortedCategory("Display", 3)]
        [DefaultValue(0)]
        [DisplayName("Face Number")]
        [Description("Face Number to display on the QuickKey. Note that face numbers may change depending on the server configuration")]
        public int QuickKeyFace
        {
            get { return _QuickKeyFace; }
            set { UpdateSetting(ref _QuickKeyFace, value); }
        }
        /// <summary>
        /// Zero matches DefaultValue(0) and counts as "no face" in IsEmpty.
        /// </summary>
        private int _QuickKeyFace = 0;

        [SortedCategory("Local Command", 4)]
        [DisplayName("Local Command")]
        [Description("Local Command used to trigger QuickKey")]
        [XmlIgnore]
        public string LocalCommand { get; private set; }

        [Browsable(false)]
        [XmlIgnore]
        public bool IsEmpty { get { return string.IsNullOrEmpty(QuickKeyCommand) && string.IsNullOrEmpty(QuickKeyTitle) && QuickKeyFace == 0; } }

        public override string SettingsDefaultGroupName => "Quick Keys";

        public override string SettingsDefaultDisplayName => "Quick Key";

        public void SetLocalCommand(string LocalCommand)
        {
            this.LocalCommand = LocalCommand;
        }
    }
}
