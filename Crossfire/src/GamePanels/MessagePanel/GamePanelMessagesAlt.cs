/*
 * Defines a second, alternative message panel that MEF discovers through its GamePanelBase export.
 * It starts hidden, gives its toolbar item no display style, and reports itself as a secondary
 * panel. It reuses the message panel base but requests its own filter settings page.
 */
namespace Crossfire.GamePanels.MessagePanel
{
    using System.ComponentModel.Composition;
    using System.Drawing;
    using System.Windows.Forms;
    using Common.Settings;
    using CrossfireClientCore.GamePanels;

    [Export(typeof(GamePanelBase))]
    public class GamePanelMessagesAlt : GamePanelMessageBase
    {
        public GamePanelMessagesAlt()
        {
            Name = "GamePanelMessagesAlt";
            Text = "Messages (Alt)";
            InitialState = InitialStates.Hidden;
        }

        public override ToolStripItemDisplayStyle ToolBarDisplayStyle => ToolStripItemDisplayStyle.None;

        public override GamePanelTypeFlags GamePanelType { get => GamePanelTypeFlags.Secondary; }

        public override Image ToolMenuImage => Properties.Resources.MessageType;

        /// <summary>
        /// Requests the filter page under the key "messagefilteralt" and an "(Alt)" title, so it is
        /// a page separate from one requested under any other key.
        /// </summary>
        protected override GameSettingsMessageFilterBase RequestMessageFilterSettingsPage(SettingsManager sm) => sm.RequestSettingsPage<GameSettingsMessageFilter>("messagefilteralt", null, "Message Filters (Alt)");
    }
}
