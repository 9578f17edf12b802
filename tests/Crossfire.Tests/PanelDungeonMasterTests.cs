/*
 * Checks that the dungeon master panel builds toolbar buttons from the game data. Clicking Become
 * DM must send the command, which the server refuses for a character its dm_file does not list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Crossfire.GamePanels.DungeonMasterPanel;
using Xunit;

namespace Crossfire.Tests
{
    public class PanelDungeonMasterTests
    {
        [Fact]
        public void GameDataCommandsAreOnTheToolbarAndAClickSendsOne()
        {
            var game = new GameInstance();
            var panel = LoadedPanel.Create<GamePanelDungeonMaster>(game, LoadedPanel.Managers());
            var messages = new List<string>();
            game.MessageManager.Message += (s, e) => { lock (messages) messages.Add(e.Message); };
            // The toolbar is a flow panel of ToolStrips, so items from all of them are gathered
            // into one list.
            var commands = LoadedPanel.Field<FlowLayoutPanel>(panel, "flpToolBar").Controls.OfType<ToolStrip>()
                .SelectMany(x => x.Items.OfType<ToolStripItem>()).ToList();
            Assert.Contains(commands, x => x.Text == "Stop DM");
            Assert.Contains(commands, x => x.Text.StartsWith("Goto"));

            LoadedPanel.Play(game, "dm");
            try
            {
                // PerformClick runs the button's handler as a user click would.
                commands.First(x => x.Text == "Become DM").PerformClick();
                // The server answers a character that its dm_file does not list.
                Assert.True(LoadedPanel.Until(() => { lock (messages) return messages.Contains("Sorry Pal, I don't think so."); }));
            }
            finally
            {
                game.Connection.Disconnect();
            }
        }
    }
}
