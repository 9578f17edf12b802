using System;
using System.Threading;
using Xunit;

// The tests share one game server, where new characters all start on the same spot: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Crossfire.Tests
{
    /// <summary>
    /// The real game server that .ci/run starts on this machine.
    /// </summary>
    static class TestServer
    {
        /// <summary>
        /// Connects the game and plays a new character on a new account; returns its name once the
        /// server has sent the player.
        /// </summary>
        public static string PlayNewCharacter(GameInstance game, string prefix, string characterClass = "warrior_class", string race = "human_player")
        {
            var name = prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
            var playing = new ManualResetEventSlim();
            game.OnLogin += (s, e) => game.ClientToServer.SendAccountNew(name, "secret");
            game.ServerToClient.AccountPlayer += (s, e) =>
            {
                if (e.PlayerNumber == 0 && e.PlayerCount == 0)
                    game.ClientToServer.SendCreatePlayer(name, "secret", "race " + race, "class " + characterClass,
                        "Str 12", "Dex 12", "Con 12", "Wis 12", "Cha 12", "Int 12", "Pow 12", "starting_map map_scorn");
            };
            game.ServerToClient.Player += (s, e) => { if (e.tag != 0) playing.Set(); };

            Assert.True(game.Connection.Connect("127.0.0.1", 13327));
            Assert.True(playing.Wait(20000), "no player from the server");
            return name;
        }
    }
}
