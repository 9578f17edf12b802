/*
 * Checks that the command panel lists each single-word command from the game data. Then, with a
 * character playing, action 1 on the afk node must ask the server for help on it, and Enter must
 * send the command itself.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Common.WinForms.ActionMenuHelper;
using Crossfire.GamePanels.CommandPanel;
using CrossfireData;
using Xunit;

namespace Crossfire.Tests
{
    public class PanelCommandTests
    {
        [Fact]
        public void GameDataCommandsAreListedAndSendOrSendHelp()
        {
            var game = new GameInstance();
            var panel = LoadedPanel.Create<GamePanelCommand>(game, LoadedPanel.Managers());
            var messages = new List<string>();
            // The list is only touched under its lock, as the handler and the polls below may run
            // on different threads.
            game.MessageManager.Message += (s, e) => { lock (messages) messages.Add(e.Message); };
            var tree = LoadedPanel.Field<TreeView>(panel, "tvCommands");
            var afk = tree.Nodes.Cast<TreeNode>().Single(x => ((GameCommand)x.Tag).CommandString == "afk");
            // Only commands without a space become top-level nodes, so the two counts must match.
            Assert.Equal(GameDataLoader.GameData.Commands.Count(x => !x.CommandString.Contains(' ')), tree.Nodes.Count);

            LoadedPanel.Play(game, "cmd");
            try
            {
                tree.SelectedNode = afk;
                var actions = LoadedPanel.Field<TreeViewActionMenuHelper>(panel, "_treeViewActionHelper");
                // Action 1 brings the server's help text for the selected command.
                Assert.True(actions.PerformAction(1));
                Assert.True(LoadedPanel.Until(() => { lock (messages) return messages.Any(x => x.Contains("Help about 'afk'")); }));
                Assert.True(actions.PerformAction(ActionShortcuts.Enter));
                Assert.True(LoadedPanel.Until(() => { lock (messages) return messages.Contains("You are now AFK"); }));
            }
            finally
            {
                game.Connection.Disconnect();
            }
        }
    }
}
