/*
 * Checks that connecting to a port where nothing listens is accepted at first, then ends in an
 * error and a Disconnected status, both reported through the connection's events.
 */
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
        public void ConnectingWhereNothingListensFails()
        {
            // Port 0 lets the system pick a free port; stopping the listener leaves nothing
            // listening on it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var connection = new SocketConnection();
            var disconnected = new ManualResetEventSlim();
            string error = null;
            connection.OnError += (s, e) => error = e.ErrorMessage;
            connection.OnStatusChanged += (s, e) => { if (e.Status == ConnectionStatuses.Disconnected) disconnected.Set(); };

            // Connect returns true here; the failure arrives later through the events.
            Assert.True(connection.Connect("127.0.0.1", port));

            Assert.True(disconnected.Wait(10000));
            Assert.False(string.IsNullOrEmpty(error));
            Assert.Equal(ConnectionStatuses.Disconnected, connection.ConnectionStatus);
        }
    }
}
