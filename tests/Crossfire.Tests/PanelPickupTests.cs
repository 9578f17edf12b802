/*
 * Checks that the pickup panel starts from the mode the server sends for a new character, and that
 * ticking a box sends a change which comes back from the server as the new mode.
 */
using System.Windows.Forms;
using Crossfire.GamePanels.PickupPanel;
using Xunit;
using static Crossfire.Tests.LoadedPanel;
using static Crossfire.Tests.PanelInventoryTests;

namespace Crossfire.Tests
{
    [Collection("Panels")]
    public class PanelPickupTests
    {
        [Fact]
        public void ShowsTheServersModeAndSendsAChange()
        {
            var game = new GameInstance();
            var dock = ShowDockWindow();
            var pickup = Setup<GamePanelPickup>(game, dock);
            uint? mode = null;
            // Records each mode the server sends; the checks compare against the last one
            // received.
            game.ServerToClient.Pickup += (s, e) => mode = e.Flags;
            Play(game, "pick");

            try
            {
                var food = Field<CheckBox>(pickup, "chkFood");
                Assert.False(food.Checked);

                food.Checked = true;
                // If the wait fails, the message shows the last mode that was seen.
                Assert.True(WaitFor(() => mode == (uint)(GamePanelPickup.PickupFlags.NewMode | GamePanelPickup.PickupFlags.Food)), "mode " + mode);
                Assert.True(food.Checked);
                Assert.Equal("Pickup " + mode, Field<Label>(pickup, "lblPickupValue").Text);
            }
            finally
            {
                Stop(game, dock);
            }
        }
    }
}
