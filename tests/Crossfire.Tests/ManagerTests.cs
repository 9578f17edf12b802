using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using CrossfireCore.Managers;
using CrossfireCore.Managers.ItemManagement;
using CrossfireCore.ServerConfig.NewClient;
using CrossfireCore.ServerInterface;
using Xunit;

namespace Crossfire.Tests
{
    public class ManagerTests
    {
        /// <summary>
        /// Raises the connection's packet event as its reader would.
        /// </summary>
        internal static void Feed(GameInstance game, params byte[][] packets)
        {
            // The private OnPacket field holds the handlers the game attached to its connection,
            // and invoking it bypasses the socket reader.
            var onPacket = (EventHandler<ConnectionPacketEventArgs>)typeof(SocketConnection)
                .GetField("OnPacket", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game.Connection);
            foreach (var packet in packets)
                onPacket(game.Connection, new ConnectionPacketEventArgs() { Packet = packet });
        }

        /// <summary>
        /// A packet with big-endian number fields; a string is led by its 1-byte length, or by a
        /// 2-byte one when it starts with a tab.
        /// </summary>
        internal static byte[] Packet(string command, params object[] fields)
        {
            // The command and one space lead; fields follow with no separators.
            var bytes = new List<byte>(Encoding.ASCII.GetBytes(command + " "));
            foreach (var field in fields)
            {
                switch (field)
                {
                    case byte b: bytes.Add(b); break;
                    // BitConverter uses the machine's byte order, and reversing it gives
                    // big-endian on a little-endian machine, e.g. (ushort)33 becomes 00 21.
                    case short h: bytes.AddRange(Enumerable.Reverse(BitConverter.GetBytes(h))); break;
                    case ushort s: bytes.AddRange(Enumerable.Reverse(BitConverter.GetBytes(s))); break;
                    case int n: bytes.AddRange(Enumerable.Reverse(BitConverter.GetBytes(n))); break;
                    case uint i: bytes.AddRange(Enumerable.Reverse(BitConverter.GetBytes(i))); break;
                    // The tab is dropped and a 2-byte length with a zero high byte is written, so
                    // only lengths up to 255 come out right. Fields of types not listed here are
                    // skipped.
                    case string t when t.StartsWith("\t"): bytes.Add(0); bytes.Add((byte)(t.Length - 1)); bytes.AddRange(Encoding.ASCII.GetBytes(t.Substring(1))); break;
                    case string t: bytes.Add((byte)t.Length); bytes.AddRange(Encoding.ASCII.GetBytes(t)); break;
                }
            }
            return bytes.ToArray();
        }

        static object[] ItemFields(uint tag, uint flags, string name, uint nrof)
        {
            // With NumberOf 3, the 1500 field yields the TotalWeight of 4.5 asserted below.
            return new object[] { tag, flags, 1500u, 7u, name, (ushort)0, (byte)0, nrof, (ushort)33 };
        }

        [Fact]
        public void HandshakeReachesLoginWithServerInfo()
        {
            var game = new GameInstance();
            var login = new ManualResetEventSlim();
            // Stays -1 if OnLogin never fires, so the method check cannot pass on a default.
            int method = -1;
            game.OnLogin += (s, e) => { method = e.LoginMethod; login.Set(); };

            Assert.True(game.Connection.Connect("127.0.0.1", 13327));
            Assert.True(login.Wait(TimeSpan.FromSeconds(20)));

            // A command waits for its id until comc reports it done.
            var id = game.UserCommandManager.SendUserCommand("who");
            Assert.True(game.UserCommandManager.WaitingForCommand(id));
            // comc with the command's id completes it, and since Feed is synchronous the very next
            // check sees it done.
            Feed(game, Packet("comc", id, 0u));
            Assert.False(game.UserCommandManager.WaitingForCommand(id));
            game.Connection.Disconnect();

            Assert.Equal(2, method);
            Assert.Contains(game.InfoManager.Skills.Values, x => x.Name == "alchemy");
            Assert.Contains("human_player", game.InfoManager.Races);
            Assert.Contains("warrior_class", game.InfoManager.Classes);
        }

        [Fact]
        public void ItemsAreAddedUpdatedAndDeleted()
        {
            var game = new GameInstance();
            var changes = new List<DataUpdatedEventArgs<Item>>();
            game.ItemManager.DataChanged += (s, e) => changes.Add(e);

            Feed(game,
                Packet("item2", new object[] { 0u }.Concat(ItemFields(10, 0, "sword\0swords", 1)).Concat(ItemFields(11, 0, "coin\0coins", 5)).ToArray()),
                Packet("upditem", (byte)UpdateTypes.NumberOf, 11u, 3u),
                Packet("delitem", 10u));

            // With the sword (tag 10) deleted, only the coin (tag 11) is left, its count changed
            // from 5 to 3 by upditem.
            var coin = game.ItemManager.GroundItems.Single();
            Assert.Equal(3u, coin.NumberOf);
            Assert.Equal("Coins", coin.NamePluralCase);
            Assert.Equal(4.5f, coin.TotalWeight);
            Assert.True(changes.Single(x => x.Modification == DataModificationTypes.Update).WasUpdated(nameof(Item.NumberOf)));
            Assert.Null(game.ItemManager.GetItemByTag(10));
        }

        [Fact]
        public void MapScrollKeepsCellsInWorldPlace()
        {
            var game = new GameInstance();
            var map = game.MapManager.MapObject;

            // Face 42 on layer 0 at viewport 6,5 (coordinates sent with offset 15).
            Feed(game, Packet("map2", (ushort)(((6 + 15) << 10) | ((5 + 15) << 4)), (byte)((2 << 5) | 0x10), (ushort)42, (byte)255));
            var cell = map.Cells.Single();
            Feed(game, Encoding.ASCII.GetBytes("map_scroll 1 0"));

            Assert.Equal(42, cell.Layers[0].Face);
            // After one column of scroll, the cell sent at viewport column 6 is found at column 5
            // of the viewport whose corner is PlayerX - ViewportWidth / 2, with row 5 unchanged.
            Assert.Same(cell, map.GetCell(map.PlayerX - map.ViewportWidth / 2 + 5, map.PlayerY - map.ViewportHeight / 2 + 5));
            Assert.True(cell.Visible);

            // Ten more columns move the cell out of the viewport, so it is no longer visible.
            Feed(game, Encoding.ASCII.GetBytes("map_scroll 10 0"));
            Assert.False(cell.Visible);
        }
    }
}
