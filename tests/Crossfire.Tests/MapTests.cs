/*
 * Plays a new character on the test server and waits until the player's map cell has a face. It
 * then checks that MapObjectDrawer paints something other than black into a 32-pixel tile. The
 * connection is closed in finally even when an assertion fails.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using Crossfire.MapObjectUtility;
using Xunit;

namespace Crossfire.Tests
{
    public class MapTests
    {
        [Fact]
        public void LoggedInPlayersCellIsDrawnFromTheMap()
        {
            var game = new GameInstance();
            TestServer.PlayNewCharacter(game, "map");

            try
            {
                var map = game.MapManager.MapObject;
                Assert.True(SpinWait.SpinUntil(() =>
                {
                    // MapObject is read again on each poll, and the assertions after the wait use
                    // the last one read.
                    map = game.MapManager.MapObject;
                    // The ?. and == true make a missing cell count as not ready instead of
                    // throwing.
                    return map.GetCell(map.PlayerX, map.PlayerY)?.Layers.Any(x => x.Face != 0) == true;
                }, 20000));
                Assert.True(map.Cells.Count() > 1);

                // Faces arrive after the first draw asks for them.
                var drawer = new MapObjectDrawer();
                var region = new Rectangle(map.PlayerX, map.PlayerY, 1, 1);
                // The 34-pixel bitmap leaves a 1-pixel margin around the 32 by 32 target at 1,1.
                using (var bitmap = new Bitmap(34, 34))
                using (var g = Graphics.FromImage(bitmap))
                {
                    Assert.True(SpinWait.SpinUntil(() =>
                    {
                        drawer.Draw(g, new Rectangle(1, 1, 32, 32), new Rectangle(1, 1, 32, 32), game.FaceManager,
                            game.AnimationManager, map, region, ContentAlignment.MiddleCenter, null);
                        // Pixels 2 to 31 lie inside the drawn tile, so one that is not black means
                        // a face was drawn; the loop redraws until faces have loaded.
                        return Enumerable.Range(2, 30).Any(x => Enumerable.Range(2, 30).Any(y => bitmap.GetPixel(x, y).ToArgb() != Color.Black.ToArgb()));
                    }, 10000));
                }
            }
            finally
            {
                game.Connection.Disconnect();
            }
        }
    }
}
