using Common.Settings;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Windows.Forms;

namespace Crossfire.GamePanels.MessagePanel
{
    /// <summary>
    /// Receive critical messages (mostly as defined by the server - death/new level)
    /// </summary>
    [Export(typeof(GamePanelBase))]
    public class GamePanelCriticalMessages : GamePanelMessageBase
    {
        /// <summary>
        /// Create a new <see cref="GamePanelCriticalMessages"/>
        /// </summary>
        public GamePanelCriticalMessages()
        {
            // The name is taken from the type so it stays unique and in step with the class name.
            Name = nameof(GamePanelCriticalMessages);
            Text = "Critical Messages";
            // This panel starts floating at the top left rather than docked.
            InitialState = InitialStates.Visible;
        }

        /// <inheritdoc />
        public override ToolStripItemDisplayStyle ToolBarDisplayStyle => ToolStripItemDisplayStyle.Image;

        /// <inheritdoc />
        public override Image ToolMenuImage => Properties.Resources.MessageQueueWarning;

        /// <inheritdoc />
        protected override GameSettingsMessageFilterBase RequestMessageFilterSettingsPage(SettingsManager sm) =>
            sm.RequestSettingsPage<GameSettingsMessageFilterCritical>("messagefiltercritical");
    }
}
