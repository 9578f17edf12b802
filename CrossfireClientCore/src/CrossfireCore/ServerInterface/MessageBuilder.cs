using System;
using System.Collections.Generic;
using System.Text;

namespace CrossfireCore.ServerInterface
{
    /// <summary>
    /// Builds the packets the client sends and hands them to the connection.
    /// </summary>
    public partial class MessageBuilder
    {
        public MessageBuilder(SocketConnection Connection)
        {
            this.Connection = Connection;
        }

        private SocketConnection Connection { get; }

        private Boolean SendPacket(BufferAssembler packet)
        {
            return this.Connection.SendPacket(packet.GetBytes());
        }

        /// <summary>
        /// Sends a command followed by its text arguments, separated by spaces.
        /// </summary>
        private Boolean SendCommand(String command, params Object[] arguments)
        {
            var packet = new BufferAssembler(command);
            foreach (var argument in arguments)
            {
                packet.AddString(" " + argument);
            }
            return SendPacket(packet);
        }
    }

    /// <summary>
    /// Collects a packet: the command word, then text or big-endian binary fields.
    /// </summary>
    internal class BufferAssembler
    {
        private readonly List<Byte> _Buffer = new List<Byte>();

        public BufferAssembler(String command)
        {
            AddString(command);
        }

        public void AddString(String text)
        {
            _Buffer.AddRange(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// A UTF-8 string led by its 1-byte length.
        /// </summary>
        public void AddString8(String text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            AddByte((Byte)bytes.Length);
            AddBytes(bytes);
        }

        public void AddByte(Byte value)
        {
            _Buffer.Add(value);
        }

        public void AddBytes(Byte[] bytes)
        {
            _Buffer.AddRange(bytes);
        }

        public void AddUInt16(UInt16 value)
        {
            AddNumber(value, 2);
        }

        public void AddInt32(Int32 value)
        {
            AddNumber((UInt64)value, 4);
        }

        public void AddUInt32(UInt32 value)
        {
            AddNumber(value, 4);
        }

        private void AddNumber(UInt64 value, Int32 size)
        {
            for (var i = size - 1; i >= 0; i--)
            {
                _Buffer.Add((Byte)(value >> (8 * i)));
            }
        }

        public Byte[] GetBytes()
        {
            return _Buffer.ToArray();
        }
    }
}
