/*
 * Docks the character panel in a shown window and plays a new character. It waits for the panel to
 * show the player's name, level, strength, health and three equipped items, all read from server
 * packets. It then selects the equipped sword, examines it with the E shortcut and waits for a
 * server message naming a sword. Finally it unequips the sword through the action menu; the
 * connection and window are closed in finally.
 */
using System.Linq;
using System.Windows.Forms;
using Common.WinForms.ActionMenuHelper;
using Crossfire.GamePanels.CharacterPanel;
using Crossfire.Utility.Controls;
using Xunit;
using static Crossfire.Tests.LoadedPanel;
using static Crossfire.Tests.PanelInventoryTests;

namespace Crossfire.Tests
{
    [Collection("Panels")]
    public class PanelCharacterTests
    {
        [Fact]
        public void ShowsTheServersStatsExaminesAndUnequipsAnItem()
        {
            var game = new GameInstance();
            var dock = ShowDockWindow();
            var character = Setup<GamePanelCharacter>(game, dock);
            string message = null;
            // The ?? keeps the first message that mentions a sword; later ones leave it unchanged.
            game.ServerToClient.DrawExtInfo += (s, e) => message = message ?? (e.Message.Contains("sword") ? e.Message : null);
            var name = Play(game, "chr");

            try
            {
                var health = Field<InvertedBarLabel>(character, "llHealth");
                var equipment = Field<ListBox>(character, "lbEquipment");
                // Title, health bar and equipment list fill in from different packets, so all
                // three are awaited together.
                Assert.True(WaitFor(() => Field<Label>(character, "lblPlayerTitle").Text.Contains(name) && health.MaxValue > 0 && equipment.Items.Count == 3));
                // The labels follow the stats packets, which may still be arriving.
                Assert.True(WaitFor(() => Field<Label>(character, "lblLevel").Text == "1" &&
                    Field<Label>(character, "lblStr").Text == game.PlayerManager.Player.Strength.ToString()));
                // The bar's text is compared with its own format string filled from the player's
                // current values, so the check follows whatever values arrive.
                Assert.True(WaitFor(() => health.DisplayText == string.Format(health.LabelFormat, game.PlayerManager.Player.Health, game.PlayerManager.Player.MaxHealth)));

                var sword = game.ItemManager.PlayerHeldItems.First(x => x.Name.Contains("sword"));
                // The list's items are item tags, so the tag is what gets selected.
                equipment.SelectedItem = sword.Tag;
                var helper = Field<ListBoxActionMenuHelper>(character, "_listBoxActionHelper");
                Assert.True(helper.PerformAction(ActionShortcuts.E));
                Assert.True(WaitFor(() => message != null));

                // Unequip takes the sword off by its name.
                Assert.True(helper.PerformAction(helper.ActionMenu.Items.IndexOf(helper.ActionMenu.Items.Cast<ToolStripItem>().First(x => x.Text == "Unequip"))));
                // Both the item's applied flag and the list must change, as the list follows the
                // server's update.
                Assert.True(WaitFor(() => !sword.IsApplied && !equipment.Items.Contains(sword.Tag)));
            }
            finally
            {
                Stop(game, dock);
            }
        }
    }
}
