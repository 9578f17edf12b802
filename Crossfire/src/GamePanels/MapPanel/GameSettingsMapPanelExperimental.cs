/*
 * A settings page that appears as "Experimental" in the Map Panel group. It holds one option,
 * Smoothing, which is off by default and is stored through UpdateSetting.
 */
using System.ComponentModel;
using Common.Settings;

namespace Crossfire.GamePanels.MapPanel
{
    /// <summary>
    /// Makes Smoothing the property that a property grid selects first.
    /// </summary>
    [DefaultProperty("Smoothing")]
    public class GameSettingsMapPanelExperimental : SettingsPage
    {
        private bool _Smoothing;

        public override string SettingsDefaultGroupName => "Map Panel";

        public override string SettingsDefaultDisplayName => "Experimental";

        [DefaultValue(false)]
        [SortedCategory("Display", VisualOrder = 1)]
        [DisplayName("Smoothing")]
        [Description("Use smoothing information for tile transitions. This is an experimental feature as the smoothing is not optimized and may increase draw times for large maps.")]

        public bool Smoothing { get => this._Smoothing; set => this.UpdateSetting(ref this._Smoothing, value); }
    }
}
