/*
 * Supplies a settings page for the spell panel, overriding the base page's default group and
 * display names with fixed strings.
 */
using System.ComponentModel.Composition;

using Crossfire;
using Common.Settings;

namespace Crossfire.GamePanels.SpellPanel
{
    public class GameSettingsSpellDisplay : SettingsPage
    {
        #region Properties

        public override string SettingsDefaultGroupName
        {
            get
            {
                return "Spell Panel";
            }
        }

        public override string SettingsDefaultDisplayName
        {
            get
            {
                return "General";
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Adds no setup of its own beyond calling the base constructor.
        /// </summary>
        public GameSettingsSpellDisplay() : base()
        {

        }

        #endregion
    }
}
