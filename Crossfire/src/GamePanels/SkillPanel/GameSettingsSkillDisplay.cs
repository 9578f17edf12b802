/*
 * Holds the skills panel's two behaviour flags, which say whether skill increases and skill
 * decreases are reported in the message panel. Both flags start true, matching their DefaultValue
 * attributes.
 */
using System.ComponentModel;
using Common.Settings;

namespace Crossfire.GamePanels.SkillPanel
{
    [DefaultProperty(nameof(DisplaySkillIncreases))]
    public class GameSettingsSkillDisplay : Common.Settings.SettingsPage
    {
        public override string SettingsDefaultGroupName { get { return "Skills Panel"; } }
        public override string SettingsDefaultDisplayName { get { return "General"; } }

        private bool _DisplaySkillIncreases = true;
        [DefaultValue(true)]
        [SortedCategory("Behaviour", 1)]
        [DisplayName("Display Skill Increases")]
        [Description("Display skill increases in the message panel")]
        public bool DisplaySkillIncreases
        {
            get { return _DisplaySkillIncreases; }
            // The backing field is passed by reference, so the base page performs the assignment.
            set { UpdateSetting(ref _DisplaySkillIncreases, value); }
        }

        private bool _DisplaySkillDecreases = true;
        [DefaultValue(true)]
        [SortedCategory("Behaviour", 1)]
        [DisplayName("Display Skill Decreases")]
        [Description("Display skill decreases in the message panel")]
        public bool DisplaySkillDecreases
        {
            get { return _DisplaySkillDecreases; }
            set { UpdateSetting(ref _DisplaySkillDecreases, value); }
        }
    }
}
