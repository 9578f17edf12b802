/*
 * Shows the images and stats debug panels and plays a character. It waits until the image list has
 * entries, each holding an image, and until the stats list has a Character row whose second column
 * matches the player's title.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Crossfire.GamePanels.DebugPanels;
using Xunit;

namespace Crossfire.Tests
{
    public class PanelDebugTests
    {
        [Fact]
        public void ServerImagesAndStatsAreListed()
        {
            var game = new GameInstance();
            var managers = LoadedPanel.Managers();
            var images = LoadedPanel.Create<DebugPanelImages>(game, managers);
            var stats = LoadedPanel.Create<DebugPanelStatsList>(game, managers);
            images.Show();
            stats.Show();
            var imageList = LoadedPanel.Field<ListBox>(images, "lbImages");
            var statList = LoadedPanel.Field<ListView>(stats, "lvStatSkill");
            LoadedPanel.Play(game, "dbg");
            try
            {
                Assert.True(LoadedPanel.Until(() => imageList.Items.Count > 0 && statList.Items.Count > 0));
                // Entries are tuples of a uint and an image; every image must be present.
                Assert.All(imageList.Items.Cast<Tuple<uint, Image>>(), x => Assert.NotNull(x.Item2));
                // Polled, as the title may arrive after the first stats rows.
                Assert.True(LoadedPanel.Until(() => statList.Items.Cast<ListViewItem>().Any(x => x.Group.Name == "Character" && x.SubItems[1].Text == game.PlayerManager.Player.Title)));
            }
            finally
            {
                game.Connection.Disconnect();
            }
        }
    }
}
