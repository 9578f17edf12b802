/*
 * Encodes the commands the client sends to the server. Most go out as text: the command word, then
 * the arguments, each led by a space through SendCommand. Commands that carry item tags, packet
 * numbers or account credentials are built field by field with BufferAssembler, mixing big-endian
 * integers with length-prefixed strings. The only state is the ncom packet counter, which each
 * SendNewCommand advances.
 */
using System;

namespace CrossfireCore.ServerInterface
{
    public partial class MessageBuilder
    {
        /// <summary>
        /// Pre-incremented, so the first ncom is packet 1; as a UInt16 it wraps from 65535 to 0.
        /// </summary>
        private UInt16 _NewCommandPacket = 0;

        public void SendVersion(int ClientToServer, int ServerToClient, string VersionString)
        {
            SendCommand("version", ClientToServer, ServerToClient, VersionString);
        }

        public void SendSetup(string Option, string Value)
        {
            SendCommand("setup", Option, Value);
        }

        public void SendSetup(string Option, int Value)
        {
            SendSetup(Option, Value.ToString());
        }

        public void SendSetup(string Option, bool Value)
        {
            // A boolean goes out as the text 1 or 0 after the option name.
            SendSetup(Option, Value ? 1 : 0);
        }

        public void SendAddMe()
        {
            SendCommand("addme");
        }

        public void SendRequestInfo(string Request)
        {
            SendCommand("requestinfo", Request);
        }

        public void SendAskFace(int Face)
        {
            SendCommand("askface", Face);
        }

        public void SendReply(string Reply)
        {
            SendCommand("reply", Reply);
        }

        public void SendApply(int Tag)
        {
            SendCommand("apply", Tag);
        }

        public void SendExamine(int Tag)
        {
            SendCommand("examine", Tag);
        }

        public void SendLock(UInt32 Tag)
        {
            SendLock(Tag, 1);
        }

        public void SendUnlock(UInt32 Tag)
        {
            SendLock(Tag, 0);
        }

        /// <summary>
        /// The lock byte comes before the tag: locking tag 42 sends "lock ", then 01, then 00 00 00
        /// 2A.
        /// </summary>
        private void SendLock(UInt32 Tag, Byte Lock)
        {
            var packet = new BufferAssembler("lock ");
            packet.AddByte(Lock);
            packet.AddUInt32(Tag);
            SendPacket(packet);
        }

        public void SendMark(UInt32 Tag)
        {
            var packet = new BufferAssembler("mark ");
            packet.AddUInt32(Tag);
            SendPacket(packet);
        }

        public void SendMove(UInt32 To, UInt32 Tag, int NumberOf)
        {
            SendCommand("move", To, Tag, NumberOf);
        }

        /// <summary>
        /// Sends a command for the server to run; returns the packet number that comc will echo
        /// </summary>
        public UInt16 SendNewCommand(string Command, int Repeat)
        {
            // Read once, so the number sent and the number returned are the same, and the caller
            // can match it against the server's echo.
            var packetNumber = ++_NewCommandPacket;

            var packet = new BufferAssembler("ncom ");
            packet.AddUInt16(packetNumber);
            // Repeat is a 4-byte signed value after the 2-byte packet number, and the command text
            // follows with no length prefix.
            packet.AddInt32(Repeat);
            packet.AddString(Command);
            SendPacket(packet);

            return packetNumber;
        }

        public void SendAccountLogin(string Account, string Password)
        {
            SendAccount("accountlogin ", Account, Password);
        }

        public void SendAccountNew(string Account, string Password)
        {
            SendAccount("accountnew ", Account, Password);
        }

        private void SendAccount(string Command, string Account, string Password)
        {
            // Here the command word already ends in a space, because the binary fields that follow
            // add no separator of their own.
            var packet = new BufferAssembler(Command);
            // Account name, then password, each as a one-byte length followed by its UTF-8 bytes.
            packet.AddString8(Account);
            packet.AddString8(Password);
            SendPacket(packet);
        }

        public void SendAccountPlay(string PlayerName)
        {
            SendCommand("accountplay", PlayerName);
        }

        /// <summary>
        /// Creates a character; each option is one line such as "race human_player", "Str 14" or
        /// "starting_map map_scorn"
        /// </summary>
        public void SendCreatePlayer(string PlayerName, string Password, params string[] Options)
        {
            var packet = new BufferAssembler("createplayer ");
            packet.AddString8(PlayerName);
            packet.AddString8(Password);
            foreach (var option in Options)
            {
                // The trailing NUL is counted in the length byte, so "Str 14" becomes the length
                // 7, then its six characters and a zero.
                packet.AddString8(option + "\0");
            }
            SendPacket(packet);
        }
    }
}
