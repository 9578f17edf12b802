using System.Collections.Concurrent;
using System.Linq;
using System.Windows.Forms;
using Crossfire.GamePanels.ResistancePanel;
using CrossfireCore.ServerConfig.NewClient;
using TheBlackRoom.System.Extensions;
using Xunit;
using static Crossfire.Tests.LoadedPanel;
using static Crossfire.Tests.PanelInventoryTests;

namespace Crossfire.Tests
{
    [Collection("Panels")]
    public class PanelResistanceTests
    {
        [Fact]
        public void ListsTheServersResistancesInNameOrder()
        {
            var game = new GameInstance();
            var dock = ShowDockWindow();
            // Subscribed before the panel, so the values are known by the time the panel shows them.
            var sent = new ConcurrentDictionary<CharacterStats, short>();
            game.ServerToClient.Stats += (s, e) => { if (e.Stat >= CharacterStats.RESIST_PHYSICAL && e.Stat <= CharacterStats.RESIST_BLIND) sent[e.Stat] = e.ValueInt16; };
            // Level is set part way through a packet; its end means every row of it has been added.
            var ended = false;
            game.ServerToClient.EndStats += (s, e) => ended |= game.PlayerManager.Player.Level > 0;
            var resistances = Setup<GamePanelResistances>(game, dock);
            // A troll starts with several resistances, so the list sorts its rows.
            Play(game, "res", race: "troll_player");

            try
            {
                var list = Field<ListView>(resistances, "lvResistances");
                var rows = list.Items.Cast<ListViewItem>();
                Assert.True(WaitFor(() => ended && rows.Count() == sent.Values.Count(x => x != 0)));
                Assert.True(rows.Count() > 1);
                var expected = sent.Where(x => x.Value != 0).Select(x => (x.Key.GetDescription(), x.Value + " %"));
                Assert.Equal(expected.OrderBy(x => x.Item1, System.StringComparer.OrdinalIgnoreCase), rows.Select(x => (x.Text, x.SubItems[1].Text)));
            }
            finally
            {
                Stop(game, dock);
            }
        }
    }
}
