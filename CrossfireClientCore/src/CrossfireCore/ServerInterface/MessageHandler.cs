/*
 * Routes each packet from a SocketConnection to the parser registered for its command word.
 * BufferTokenizer is what those parsers use to read big-endian numbers, length-prefixed UTF-8
 * strings and separator-delimited tokens. The constructor subscribes to OnPacket and then lets the
 * two partial methods fill the command table. A parser receives the packet, the offset just past
 * the command word and its space, and the packet length as end. It then moves one offset through
 * successive tokenizer calls.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Text;

namespace CrossfireCore.ServerInterface
{
    /// <summary>
    /// Parses the packets the server sends and raises one event for each. Events are raised on the
    /// connection's reader thread.
    /// </summary>
    public partial class MessageHandler
    {
        public static Logger Logger { get; } = new Logger(nameof(MessageHandler));

        /// <summary>
        /// Parses the data of one command, from offset up to end.
        /// </summary>
        private delegate void CommandParser(Byte[] packet, Int32 offset, Int32 end);

        /// <summary>
        /// Keyed by the exact command word with the default string comparer, so lookups are ordinal
        /// and case-sensitive; one parser per word.
        /// </summary>
        private readonly Dictionary<String, CommandParser> _CommandParsers = new Dictionary<String, CommandParser>();

        public MessageHandler(SocketConnection Connection)
        {
            Connection.OnPacket += Connection_OnPacket;

            AddProtocolParsers();
            AddManagerParsers();
        }

        partial void AddProtocolParsers();
        partial void AddManagerParsers();

        private void AddCommandParser(String command, CommandParser parser)
        {
            // Assigning through the indexer instead of Add means registering a word twice keeps
            // the later parser instead of throwing.
            _CommandParsers[command] = parser;
        }

        private void Connection_OnPacket(Object sender, ConnectionPacketEventArgs e)
        {
            var packet = e.Packet;
            // The command word ends at the first space byte. For the bytes "abc def", space is 3,
            // the command is "abc" and the offset is 4. A packet with no space is a bare command:
            // the whole packet is the word and the offset equals the length, so its parser gets an
            // empty range.
            var space = Array.IndexOf(packet, (Byte)' ');
            // ASCII decoding turns any byte above 127 into '?', so such a word only matches a
            // parser registered with that character.
            var command = Encoding.ASCII.GetString(packet, 0, space < 0 ? packet.Length : space);
            var offset = space < 0 ? packet.Length : space + 1;

            if (!_CommandParsers.TryGetValue(command, out var parser))
            {
                // Unknown commands are dropped after a debug log; they are not treated as errors.
                Logger.Debug("Unhandled command {0}", command);
                return;
            }

            // SocketConnection ends the connection when an OnPacket handler throws. Catching here
            // means a malformed packet, such as one shorter than its parser reads, is only logged
            // and the next packet is still handled.
            try
            {
                parser(packet, offset, packet.Length);
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to parse {0}: {1}", command, ex);
            }
        }
    }

    /// <summary>
    /// Reads the server's big-endian binary fields and strings from a packet, moving offset on.
    /// </summary>
    internal static class BufferTokenizer
    {
        public static Byte GetByte(Byte[] buffer, ref Int32 offset)
        {
            return buffer[offset++];
        }

        public static UInt16 GetUInt16(Byte[] buffer, ref Int32 offset)
        {
            return (UInt16)GetNumber(buffer, ref offset, 2);
        }

        public static Int16 GetInt16(Byte[] buffer, ref Int32 offset)
        {
            return (Int16)GetNumber(buffer, ref offset, 2);
        }

        public static UInt32 GetUInt32(Byte[] buffer, ref Int32 offset)
        {
            return (UInt32)GetNumber(buffer, ref offset, 4);
        }

        public static Int32 GetInt32(Byte[] buffer, ref Int32 offset)
        {
            return (Int32)GetNumber(buffer, ref offset, 4);
        }

        public static UInt64 GetUInt64(Byte[] buffer, ref Int32 offset)
        {
            return GetNumber(buffer, ref offset, 8);
        }

        public static Int64 GetInt64(Byte[] buffer, ref Int32 offset)
        {
            return (Int64)GetNumber(buffer, ref offset, 8);
        }

        /// <summary>
        /// Builds the value most significant byte first: bytes 0x01 0x02 give (0x01 &lt;&lt; 8) |
        /// 0x02 = 258. The signed readers cast this result, so in an unchecked context 0xFF 0xFE
        /// reads as 65534 and casts to Int16 -2.
        /// </summary>
        private static UInt64 GetNumber(Byte[] buffer, ref Int32 offset, Int32 size)
        {
            UInt64 value = 0;
            for (var i = 0; i < size; i++)
            {
                value = (value << 8) | buffer[offset++];
            }
            return value;
        }

        public static Byte[] GetBytes(Byte[] buffer, ref Int32 offset, Int32 length)
        {
            var bytes = new Byte[length];
            // Buffer.BlockCopy throws when the range runs past the buffer, and offset only
            // advances after a successful copy.
            Buffer.BlockCopy(buffer, offset, bytes, 0, length);
            offset += length;
            return bytes;
        }

        /// <summary>
        /// A UTF-8 string of the given length.
        /// </summary>
        public static String GetString(Byte[] buffer, ref Int32 offset, Int32 length)
        {
            // Invalid UTF-8 sequences decode as U+FFFD. Offset advances by the byte length, not by
            // the number of characters.
            var text = Encoding.UTF8.GetString(buffer, offset, length);
            offset += length;
            return text;
        }

        /// <summary>
        /// A string led by its 1-byte length.
        /// </summary>
        public static String GetString8(Byte[] buffer, ref Int32 offset)
        {
            // The length is 0 to 255; a zero length byte yields an empty string.
            var length = GetByte(buffer, ref offset);
            return GetString(buffer, ref offset, length);
        }

        /// <summary>
        /// A string led by its 2-byte length.
        /// </summary>
        public static String GetString16(Byte[] buffer, ref Int32 offset)
        {
            var length = GetUInt16(buffer, ref offset);
            return GetString(buffer, ref offset, length);
        }

        public static String GetRemainingString(Byte[] buffer, ref Int32 offset, Int32 end)
        {
            // Math.Max clamps the length, so an offset already at or past end returns an empty
            // string and leaves the offset unchanged.
            return GetString(buffer, ref offset, Math.Max(0, end - offset));
        }

        /// <summary>
        /// A text token up to the separator (or end); offset moves past the separator.
        /// </summary>
        public static String GetToken(Byte[] buffer, ref Int32 offset, Int32 end, Char separator = ' ')
        {
            // The search covers only offset up to end, so a separator beyond end is not found;
            // Math.Max keeps the count from going negative.
            var stop = Array.IndexOf(buffer, (Byte)separator, offset, Math.Max(0, end - offset));
            if (stop < 0)
            {
                stop = end;
            }

            var token = GetString(buffer, ref offset, stop - offset);
            // Offset is only below end when a separator was found, so this steps over it. With "12
            // 34" and end 5, the first call returns "12" and leaves offset 3. The second finds no
            // separator and returns "34" with offset 5. Two adjacent separators yield an empty
            // token.
            if (offset < end)
            {
                offset++;
            }
            return token;
        }

        public static Int32 GetTokenAsInt(Byte[] buffer, ref Int32 offset, Int32 end)
        {
            // Int32.Parse throws FormatException for an empty or non-numeric token;
            // Connection_OnPacket catches and logs it.
            return Int32.Parse(GetToken(buffer, ref offset, end));
        }
    }
}
