using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Xunit;
using static CrossfireCore.ServerInterface.MessageHandler;

namespace Crossfire.Tests
{
    public class LoginTests
    {
        /// <summary>
        /// A connection to the real server that has reached login, recording the login events.
        /// </summary>
        class Session
        {
            public readonly GameInstance Game = new GameInstance();
            /// <summary>
            /// Events from every subscribed source land here in arrival order, and Next consumes
            /// them, so each event is seen at most once.
            /// </summary>
            readonly BlockingCollection<EventArgs> events = new BlockingCollection<EventArgs>();

            public Session()
            {
                Game.OnLogin += (s, e) => events.Add(e);
                Game.ServerToClient.AccountPlayer += (s, e) => events.Add(e);
                Game.ServerToClient.Failure += (s, e) => events.Add(e);
                Game.ServerToClient.Player += (s, e) => events.Add(e);
                Assert.True(Game.Connection.Connect("127.0.0.1", 13327));
                // Blocks until the handshake has reached login, so the test can send account
                // commands as soon as the constructor returns.
                Next<LoginEventArgs>();
            }

            public T Next<T>(Func<T, bool> match = null) where T : EventArgs
            {
                // The 20-second limit applies to each take, not to the whole wait. Events of
                // another type, or ones failing the match, are taken and dropped, so a later call
                // cannot find them.
                while (events.TryTake(out var e, TimeSpan.FromSeconds(20)))
                    if (e is T t && (match == null || match(t)))
                        return t;
                throw new TimeoutException(typeof(T).Name);
            }
        }

        [Fact]
        public void NewAccountCreatesCharacterPlaysItAndRefusesWrongPassword()
        {
            // Ticks modulo 100000000 leave at most eight digits, so ticks ending in 123456789 give
            // lt23456789, a fresh name for each run.
            var account = "lt" + DateTime.Now.Ticks % 100000000;
            var character = account + "c";

            var session = new Session();
            session.Game.ClientToServer.SendAccountNew(account, "secret");
            Assert.Equal(0, session.Next<AccountPlayerEventArgs>().PlayerCount);

            // What the server offered at login: races, classes, stat names and starting maps.
            var info = session.Game.InfoManager;
            // Paired by position with the server's stat names, so the first name gets 15 and the
            // server may list at most seven names.
            var stats = new[] { 15, 18, 15, 11, 8, 9, 8 };
            // Single throws unless exactly one race and one class match, and the first starting
            // map offered is used.
            var options = info.NewCharInfo["statname"].Split(' ').Select((x, i) => $"{x} {stats[i]}").Concat(new[] {
                "race " + info.Races.Single(x => x == "halfling_player"),
                "class " + info.Classes.Single(x => x == "ranger_class"),
                "starting_map " + info.StartingMaps[0].ArchName });
            session.Game.ClientToServer.SendCreatePlayer(character, "secret", options.ToArray());
            Assert.NotEqual(0u, session.Next<PlayerEventArgs>().tag);

            // The server keeps no character without experience; reading the class's starting guide earns some.
            session.Game.UserCommandManager.SendUserCommand("apply guide");
            Assert.True(SpinWait.SpinUntil(() => session.Game.PlayerManager.Player.Experience > 0, 10000));
            session.Game.Connection.Disconnect();

            // A new connection, so the second login starts again from the handshake.
            session = new Session();
            session.Game.ClientToServer.SendAccountLogin(account, "wrong");
            Assert.Equal("accountlogin", session.Next<FailureEventArgs>().ProtocolCommand);
            session.Game.ClientToServer.SendAccountLogin(account, "secret");
            // Skips account-player events until the one numbered 1, the single character made
            // above.
            Assert.Equal(character, session.Next<AccountPlayerEventArgs>(x => x.PlayerNumber == 1).Name);
            session.Game.ClientToServer.SendAccountPlay(character);
            Assert.Equal(character, session.Next<PlayerEventArgs>().PlayerName);
            session.Game.Connection.Disconnect();
        }
    }
}
