using System.Linq;
using System.Windows.Forms;
using Crossfire.GamePanels.ResistancePanel;
using Xunit;
using static Crossfire.Tests.LoadedPanel;
using static Crossfire.Tests.PanelInventoryTests;

namespace Crossfire.Tests
{
    [Collection("Panels")]
    public class PanelResistanceTests
    {
        [Fact]
        public void ListsTheServersResistances()
        {
            var game = new GameInstance();
            var dock = ShowDockWindow();
            // Subscribed before the panel, so the value is known by the time the panel shows it.
            short physical = 0;
            game.ServerToClient.Stats += (s, e) => { if (e.Stat == CrossfireCore.ServerConfig.NewClient.CharacterStats.RESIST_PHYSICAL) physical = e.ValueInt16; };
            var resistances = Setup<GamePanelResistances>(game, dock);
            Play(game, "res");

            try
            {
                var list = Field<ListView>(resistances, "lvResistances");
                Assert.True(WaitFor(() => list.Items.Cast<ListViewItem>().Any(x => x.Text == "Physical")));
                Assert.Equal(physical + " %", list.Items.Cast<ListViewItem>().First(x => x.Text == "Physical").SubItems[1].Text);
            }
            finally
            {
                Stop(game, dock);
            }
        }
    }
}
