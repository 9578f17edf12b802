using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CrossfireCore.ServerInterface;
using Xunit;

namespace Crossfire.Tests
{
    public class ProtocolTests
    {
        [Fact]
        public void HandshakeWithTheGameServer()
        {
            var connection = new SocketConnection();
            var handler = new MessageHandler(connection);
            var builder = new MessageBuilder(connection);
            var setups = new BlockingCollection<MessageHandler.SetupEventArgs>();

            handler.Version += (s, e) =>
            {
                builder.SendVersion(1023, 1030, "tests");
                builder.SendSetup("loginmethod", 2);
                builder.SendSetup("mapsize", "0x0");
            };
            handler.Setup += (s, e) => setups.Add(e);

            Assert.True(connection.Connect("127.0.0.1", 13327));
            try
            {
                Assert.True(setups.TryTake(out var login, 10000));
                Assert.Equal(("loginmethod", "2"), (login.SetupCommand, login.SetupValue));
                Assert.True(setups.TryTake(out var mapsize, 10000));
                Assert.Equal(("mapsize", "25x25"), (mapsize.SetupCommand, mapsize.SetupValue));
                Assert.Equal(1029, handler.ServerProtocolVersion);
            }
            finally
            {
                connection.Disconnect();
            }
        }

        [Fact]
        public void ConnectingWhereNothingListensFails()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var connection = new SocketConnection();
            var disconnected = new ManualResetEventSlim();
            string error = null;
            connection.OnError += (s, e) => error = e.ErrorMessage;
            connection.OnStatusChanged += (s, e) => { if (e.Status == ConnectionStatuses.Disconnected) disconnected.Set(); };

            Assert.True(connection.Connect("127.0.0.1", port));

            Assert.True(disconnected.Wait(10000));
            Assert.False(string.IsNullOrEmpty(error));
            Assert.Equal(ConnectionStatuses.Disconnected, connection.ConnectionStatus);
        }
    }
}
