/*
 * Holds one TCP connection at a time and frames its traffic. Connect installs a new TcpClient and
 * starts a background thread. That thread connects, then loops reading a 2-byte big-endian length
 * and that many bytes, raising OnPacket for each packet. _Lock guards _Client and _Stream, and
 * CloseClient acts only on the client currently stored. Because of that, of several racing closers
 * (Disconnect, a failed connect, the reader ending) only one reports Disconnected. Connecting and
 * Disconnect raise their events on the caller's thread; the other events come from the background
 * thread.
 */
using Common;
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace CrossfireCore.ServerInterface
{
    public enum ConnectionStatuses
    {
        Disconnected,
        Connecting,
        Connected,
    }

    public class ConnectionStatusEventArgs : EventArgs
    {
        public ConnectionStatuses Status { get; set; }
    }

    public class ConnectionErrorEventArgs : EventArgs
    {
        public String ErrorMessage { get; set; }
    }

    public class ConnectionPacketEventArgs : EventArgs
    {
        /// <summary>
        /// One whole packet without its length prefix: the command word, a space and its data.
        /// </summary>
        public Byte[] Packet { get; set; }
    }

    /// <summary>
    /// TCP connection to a game server. Packets are a 2-byte big-endian length followed by the
    /// packet. Connecting and reading run on a background thread, so every event arrives off the
    /// UI thread.
    /// </summary>
    public class SocketConnection
    {
        public static Logger Logger { get; } = new Logger(nameof(SocketConnection));

        public event EventHandler<ConnectionStatusEventArgs> OnStatusChanged;
        public event EventHandler<ConnectionErrorEventArgs> OnError;
        public event EventHandler<ConnectionPacketEventArgs> OnPacket;

        public String Host { get; private set; }
        public Int32 Port { get; private set; }
        public ConnectionStatuses ConnectionStatus { get; private set; } = ConnectionStatuses.Disconnected;

        private readonly Object _Lock = new Object();
        /// <summary>
        /// Marks the current attempt: each Connect replaces it and CloseClient clears it. A thread
        /// whose client no longer matches has been superseded and stays silent.
        /// </summary>
        private TcpClient _Client;
        /// <summary>
        /// Set only once the connection is up; while it is null, SendPacket returns false.
        /// </summary>
        private NetworkStream _Stream;

        /// <summary>
        /// Starts connecting in the background and returns true; returns false, after raising
        /// OnError, when the attempt can't even start.
        /// </summary>
        public Boolean Connect(String host, Int32 port)
        {
            TcpClient client;

            try
            {
                client = new TcpClient();
            }
            catch (Exception ex)
            {
                RaiseError(ex.Message);
                return false;
            }

            // Replacing _Client makes any earlier attempt stale: its thread closes that client
            // after connecting, and its failure or end raises no event.
            lock (_Lock)
            {
                _Client = client;
                this.Host = host;
                this.Port = port;
            }

            // Raised before the thread starts, so for this attempt it always precedes Connected or
            // Disconnected.
            SetStatus(ConnectionStatuses.Connecting);

            // A background thread does not keep the process alive at exit.
            new Thread(() => ConnectAndRead(client, host, port)) { IsBackground = true, Name = "SocketConnection" }.Start();

            return true;
        }

        private void ConnectAndRead(TcpClient client, String host, Int32 port)
        {
            try
            {
                client.Connect(host, port);

                lock (_Lock)
                {
                    // A Disconnect or a newer Connect during the blocking connect has replaced
                    // _Client, so this client is closed quietly with no events.
                    if (_Client != client)
                    {
                        client.Close();
                        return;
                    }

                    _Stream = client.GetStream();
                }
            }
            catch (Exception ex)
            {
                // CloseClient is false for a stale attempt, so its failure raises neither OnError
                // nor Disconnected. For the current one, the error comes before the status.
                if (CloseClient(client))
                {
                    RaiseError(ex.Message);
                    SetStatus(ConnectionStatuses.Disconnected);
                }
                return;
            }

            SetStatus(ConnectionStatuses.Connected);

            try
            {
                // Reads use this client's own stream rather than _Stream. Disconnect stops the
                // loop by closing the client, which makes the pending Read fail.
                var stream = client.GetStream();
                var header = new Byte[2];

                while (true)
                {
                    ReadExactly(stream, header);
                    // The length prefix is big-endian: 0x01 0x02 gives a 258-byte packet, and the
                    // largest is 65535. A zero length gives an empty packet, which ReadExactly
                    // fills at once.
                    var packet = new Byte[(header[0] << 8) | header[1]];
                    ReadExactly(stream, packet);

                    // Handlers run synchronously on this thread; an exception from one lands in
                    // the catch below and ends the connection like a read failure.
                    OnPacket?.Invoke(this, new ConnectionPacketEventArgs() { Packet = packet });
                }
            }
            catch (Exception ex)
            {
                // This is the only way out of the loop. End of stream, a closed socket and a
                // handler exception are all logged at Info, not raised through OnError.
                Logger.Info("Connection closed: {0}", ex.Message);
            }

            // After a Disconnect this client is no longer current, so Disconnected is not raised a
            // second time.
            if (CloseClient(client))
            {
                SetStatus(ConnectionStatuses.Disconnected);
            }
        }

        private static void ReadExactly(Stream stream, Byte[] buffer)
        {
            // Stream.Read may return fewer bytes than asked, so this loops until the buffer is
            // full. A return of 0 means the server closed the connection.
            for (var offset = 0; offset < buffer.Length;)
            {
                var read = stream.Read(buffer, offset, buffer.Length - offset);
                if (read <= 0)
                {
                    throw new EndOfStreamException("Server closed the connection");
                }
                offset += read;
            }
        }

        /// <summary>
        /// Closes the client if it is still the current one; true when this call closed it.
        /// </summary>
        private Boolean CloseClient(TcpClient client)
        {
            lock (_Lock)
            {
                // The null check covers Disconnect when nothing is connected.
                if (client == null || _Client != client)
                {
                    return false;
                }

                _Client = null;
                _Stream = null;
            }

            // Close runs outside the lock, so a slow close does not hold up SendPacket or other
            // closers.
            client.Close();
            return true;
        }

        public void Disconnect()
        {
            TcpClient client;

            lock (_Lock)
            {
                client = _Client;
            }

            // CloseClient checks again under the lock, so if another closer wins after _Client was
            // read, this raises nothing.
            if (CloseClient(client))
            {
                SetStatus(ConnectionStatuses.Disconnected);
            }
        }

        /// <summary>
        /// Sends one packet, adding its length prefix; false when not connected or the write fails.
        /// </summary>
        public Boolean SendPacket(Byte[] packet)
        {
            // The prefix is the low 16 bits of the length, most significant first: a 300-byte
            // packet gets 0x01 0x2C.
            var buffer = new Byte[packet.Length + 2];
            buffer[0] = (Byte)(packet.Length >> 8);
            buffer[1] = (Byte)packet.Length;
            Buffer.BlockCopy(packet, 0, buffer, 2, packet.Length);

            try
            {
                // The lock keeps writes from interleaving and from racing CloseClient as it clears
                // _Stream.
                lock (_Lock)
                {
                    if (_Stream == null)
                    {
                        return false;
                    }

                    _Stream.Write(buffer, 0, buffer.Length);
                    return true;
                }
            }
            catch (Exception ex)
            {
                // A failed write only logs; it does not close the connection or change the status.
                Logger.Error("Send failed: {0}", ex.Message);
                return false;
            }
        }

        private void SetStatus(ConnectionStatuses status)
        {
            // The property is set before the event, so handlers that read ConnectionStatus see the
            // new value.
            this.ConnectionStatus = status;
            OnStatusChanged?.Invoke(this, new ConnectionStatusEventArgs() { Status = status });
        }

        private void RaiseError(String message)
        {
            Logger.Error(message);
            OnError?.Invoke(this, new ConnectionErrorEventArgs() { ErrorMessage = message });
        }
    }
}
