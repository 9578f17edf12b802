/*
 * Settings page for the resistances panel, holding a single flag that decides whether resistances
 * at 0% are listed too; it is off by default.
 */
namespace Crossfire.GamePanels.ResistancePanel
{
    using System.ComponentModel;
    using Common.Settings;

    [DefaultProperty(nameof(ShowAllResistances))]
    public class GameSettingsResistanceDisplay : SettingsPage
    {
        private bool _ShowAllResistances;

        public override string SettingsDefaultGroupName => "Resistances Panel";

        public override string SettingsDefaultDisplayName => "General";

        [DefaultValue(false)]
        [SortedCategory("Behaviour", 1)]
        [DisplayName("Show All Resistances")]
        [Description("Show all avalable resistances, even if resistance is at 0%")]
        public bool ShowAllResistances
        {
            get => _ShowAllResistances;
            // Writes through the base class's UpdateSetting, passing the field by ref so the
            // helper can assign it.
            set => UpdateSetting(ref _ShowAllResistances, value);
        }
    }
}
