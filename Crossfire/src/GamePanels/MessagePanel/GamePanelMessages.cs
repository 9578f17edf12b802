using Common.Settings;
using System.ComponentModel.Composition;
using System.Drawing;

namespace Crossfire.GamePanels.MessagePanel
{
    /// <summary>
    /// Show Text Messages received from the server
    /// </summary>
    [Export(typeof(GamePanelBase))]
    public class GamePanelMessages : GamePanelMessageBase
    {
        /// <summary>
        /// Create a new <see cref="GamePanelMessages"/>
        /// </summary>
        public GamePanelMessages()
        {
            // The name comes from the type so it stays in step with the class name.
            Name = nameof(GamePanelMessages);
            // Only this panel turns on the command area, and it marks itself as both the primary
            // message panel and the primary command panel.
            ShowCommandArea = true;
        }

        /// <inheritdoc />
        protected override bool PrimaryMessagePanel => true;

        /// <inheritdoc />
        protected override bool PrimaryCommandPanel => true;

        /// <inheritdoc />
        public override Image ToolMenuImage => Properties.Resources.MessageQueue;
    }
}
