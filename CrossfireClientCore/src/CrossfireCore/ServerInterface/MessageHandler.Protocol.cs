/*
 * Parses the session and character packets (version, setup, player, failures, account character
 * lists, queries, sound, music, stats, images and pickup) and raises one event for each.
 * AddProtocolParsers registers each command word, and each parser walks the packet from offset to
 * end. ParseVersion stores the server's S->C version before raising Version. ParseSetup's
 * per-option Setup events are also what set the spellmon level used for addspell. Stats records
 * are wrapped in BeginStats and EndStats, and account lists open with a PlayerNumber 0 event.
 */
using CrossfireCore.ServerConfig.NewClient;
using System;

namespace CrossfireCore.ServerInterface
{
    public partial class MessageHandler
    {
        /// <summary>
        /// stats values of speed, weapon speed and overload are floats multiplied by this
        /// </summary>
        private const float FloatMulti = 100000;

        /// <summary>
        /// Number of skill stats from CharacterStats.SKILLINFO on
        /// </summary>
        private const int NumSkills = 50;

        public event EventHandler<VersionEventArgs> Version;
        public event EventHandler<SetupEventArgs> Setup;
        public event EventHandler<EventArgs> Goodbye;
        public event EventHandler<PlayerEventArgs> Player;
        public event EventHandler<FailureEventArgs> Failure;
        public event EventHandler<AccountPlayerEventArgs> AccountPlayer;
        public event EventHandler<QueryEventArgs> Query;
        public event EventHandler<EventArgs> NewMap;
        public event EventHandler<SoundEventArgs> Sound;
        public event EventHandler<MusicEventArgs> Music;
        public event EventHandler<EventArgs> BeginStats;
        public event EventHandler<StatEventArgs> Stats;
        public event EventHandler<EventArgs> EndStats;
        public event EventHandler<Image2EventArgs> Image2;
        public event EventHandler<PickupEventArgs> Pickup;

        /// <summary>
        /// The server's S->C protocol version, from its version command
        /// </summary>
        public int ServerProtocolVersion { get; private set; }

        /// <summary>
        /// goodbye and newmap carry no fields, so their lambdas ignore the payload. music takes the
        /// rest of the packet as the song text, and pickup reads a single 4-byte flag word.
        /// </summary>
        partial void AddProtocolParsers()
        {
            AddCommandParser("version", ParseVersion);
            AddCommandParser("setup", ParseSetup);
            AddCommandParser("goodbye", (packet, offset, end) => Goodbye?.Invoke(this, EventArgs.Empty));
            AddCommandParser("player", ParsePlayer);
            AddCommandParser("failure", ParseFailure);
            AddCommandParser("accountplayers", ParseAccountPlayers);
            AddCommandParser("query", ParseQuery);
            AddCommandParser("newmap", (packet, offset, end) => NewMap?.Invoke(this, EventArgs.Empty));
            AddCommandParser("sound2", ParseSound2);
            AddCommandParser("music", (packet, offset, end) => Music?.Invoke(this, new MusicEventArgs() { Song = BufferTokenizer.GetRemainingString(packet, ref offset, end) }));
            AddCommandParser("stats", ParseStats);
            AddCommandParser("image2", ParseImage2);
            AddCommandParser("pickup", (packet, offset, end) => Pickup?.Invoke(this, new PickupEventArgs() { Flags = BufferTokenizer.GetUInt32(packet, ref offset) }));
        }

        private void ParseVersion(byte[] packet, int offset, int end)
        {
            var args = new VersionEventArgs()
            {
                ClientToServerProtocolVersion = BufferTokenizer.GetTokenAsInt(packet, ref offset, end),
                ServerToClientProtocolVersion = BufferTokenizer.GetTokenAsInt(packet, ref offset, end),
                ClientVersionString = BufferTokenizer.GetRemainingString(packet, ref offset, end),
            };

            // Set before the event, so handlers already see the new version while it runs.
            ServerProtocolVersion = args.ServerToClientProtocolVersion;
            Version?.Invoke(this, args);
        }

        private void ParseSetup(byte[] packet, int offset, int end)
        {
            // Options come as alternating name and value tokens, and each pair raises its own
            // Setup event; for example, "spellmon 2 sound 1" raises two.
            while (offset < end)
            {
                Setup?.Invoke(this, new SetupEventArgs()
                {
                    SetupCommand = BufferTokenizer.GetToken(packet, ref offset, end),
                    SetupValue = BufferTokenizer.GetToken(packet, ref offset, end),
                });
            }
        }

        private void ParsePlayer(byte[] packet, int offset, int end)
        {
            // The three numbers are binary 4-byte values, and the name is an 8-bit length-prefixed
            // string.
            Player?.Invoke(this, new PlayerEventArgs()
            {
                tag = BufferTokenizer.GetUInt32(packet, ref offset),
                weight = BufferTokenizer.GetUInt32(packet, ref offset),
                face = BufferTokenizer.GetUInt32(packet, ref offset),
                PlayerName = BufferTokenizer.GetString8(packet, ref offset),
            });
        }

        private void ParseFailure(byte[] packet, int offset, int end)
        {
            // The failed command is the first token; the rest, spaces included, is the message.
            Failure?.Invoke(this, new FailureEventArgs()
            {
                ProtocolCommand = BufferTokenizer.GetToken(packet, ref offset, end),
                FailureString = BufferTokenizer.GetRemainingString(packet, ref offset, end),
            });
        }

        private void ParseAccountPlayers(byte[] packet, int offset, int end)
        {
            // The announcing event is raised before any character is read, so it fires even when
            // count is 0.
            var count = BufferTokenizer.GetByte(packet, ref offset);
            AccountPlayer?.Invoke(this, new AccountPlayerEventArgs() { PlayerCount = count });

            for (var number = 1; number <= count; number++)
            {
                var args = new AccountPlayerEventArgs() { PlayerCount = count, PlayerNumber = number };

                // <len><type><value> fields up to a zero length (ACL_* types)
                for (var length = BufferTokenizer.GetByte(packet, ref offset); length != 0; length = BufferTokenizer.GetByte(packet, ref offset))
                {
                    // length covers the type byte and the value, because next is computed before
                    // the type is read. For example, length 6 with type 1 leaves 5 bytes of name.
                    var next = offset + length;
                    var type = BufferTokenizer.GetByte(packet, ref offset);
                    // Unknown types match no case and are skipped by the jump to next. The UInt16
                    // cases read 2 bytes whatever the length, and that jump realigns after them.
                    switch (type)
                    {
                        case 1: args.Name = BufferTokenizer.GetString(packet, ref offset, next - offset); break;
                        case 2: args.Class = BufferTokenizer.GetString(packet, ref offset, next - offset); break;
                        case 3: args.Race = BufferTokenizer.GetString(packet, ref offset, next - offset); break;
                        case 4: args.Level = BufferTokenizer.GetUInt16(packet, ref offset); break;
                        case 5: args.Face = BufferTokenizer.GetString(packet, ref offset, next - offset); break;
                        case 6: args.Party = BufferTokenizer.GetString(packet, ref offset, next - offset); break;
                        case 7: args.Map = BufferTokenizer.GetString(packet, ref offset, next - offset); break;
                        case 8: args.FaceNumber = BufferTokenizer.GetUInt16(packet, ref offset); break;
                    }
                    offset = next;
                }

                AccountPlayer?.Invoke(this, args);
            }
        }

        private void ParseQuery(byte[] packet, int offset, int end)
        {
            // Flags arrives as a text number and can be cast to QueryFlags; for example, 5 is
            // YesNo plus HideInput.
            Query?.Invoke(this, new QueryEventArgs()
            {
                Flags = BufferTokenizer.GetTokenAsInt(packet, ref offset, end),
                QueryText = BufferTokenizer.GetRemainingString(packet, ref offset, end),
            });
        }

        private void ParseSound2(byte[] packet, int offset, int end)
        {
            // The coordinates are signed offsets, so the sbyte cast turns 0xFE into -2.
            Sound?.Invoke(this, new SoundEventArgs()
            {
                X = (sbyte)BufferTokenizer.GetByte(packet, ref offset),
                Y = (sbyte)BufferTokenizer.GetByte(packet, ref offset),
                Direction = BufferTokenizer.GetByte(packet, ref offset),
                Volume = BufferTokenizer.GetByte(packet, ref offset),
                Type = BufferTokenizer.GetByte(packet, ref offset),
                Action = BufferTokenizer.GetString8(packet, ref offset),
                Name = BufferTokenizer.GetString8(packet, ref offset),
            });
        }

        private void ParseStats(byte[] packet, int offset, int end)
        {
            BeginStats?.Invoke(this, EventArgs.Empty);

            // Each record is a stat id byte followed by a value whose width depends on the id.
            // Each case must read exactly the right size, or every later stat in the packet is
            // misread.
            while (offset < end)
            {
                var args = new StatEventArgs() { Stat = (CharacterStats)BufferTokenizer.GetByte(packet, ref offset) };

                switch (args.Stat)
                {
                    case CharacterStats.RANGE:
                    case CharacterStats.TITLE:
                    case CharacterStats.GOD:
                        // These three are text with an 8-bit length prefix; Value stays 0 and
                        // ValueFloat stays 0.
                        args.ValueAsString = BufferTokenizer.GetString8(packet, ref offset);
                        break;

                    case CharacterStats.SPEED:
                    case CharacterStats.WEAP_SP:
                    case CharacterStats.OVERLOAD:
                        args.Value = BufferTokenizer.GetInt32(packet, ref offset);
                        // For example, a raw speed of 120000 becomes 1.2. ValueAsString is set
                        // here, so the fallback below leaves these stats alone.
                        args.ValueFloat = args.Value / FloatMulti;
                        args.ValueAsString = args.ValueFloat.ToString();
                        break;

                    case CharacterStats.EXP:
                    case CharacterStats.WEIGHT_LIM:
                    case CharacterStats.SPELL_ATTUNE:
                    case CharacterStats.SPELL_REPEL:
                    case CharacterStats.SPELL_DENY:
                    case CharacterStats.CHARACTER_FLAGS:
                        // Read as unsigned 32 bits into the 64-bit Value, so values above
                        // Int32.MaxValue stay positive.
                        args.Value = BufferTokenizer.GetUInt32(packet, ref offset);
                        break;

                    case CharacterStats.EXP64:
                        args.Value = BufferTokenizer.GetInt64(packet, ref offset);
                        break;

                    // SKILLINFO and the next 49 ids (NumSkills in all) are skills: a level byte,
                    // then 8 bytes of experience, which is also copied into Value.
                    case var skill when skill >= CharacterStats.SKILLINFO && skill < CharacterStats.SKILLINFO + NumSkills:
                        args.SkillLevel = BufferTokenizer.GetByte(packet, ref offset);
                        args.SkillExperience = BufferTokenizer.GetUInt64(packet, ref offset);
                        args.Value = (Int64)args.SkillExperience;
                        break;

                    default:
                        // Every id not listed above is read as a signed 16-bit value.
                        args.Value = BufferTokenizer.GetInt16(packet, ref offset);
                        break;
                }

                // Numeric stats get their text and float from Value here, so every event carries a
                // non-null ValueAsString.
                if (args.ValueAsString == null)
                {
                    args.ValueAsString = args.Value.ToString();
                    args.ValueFloat = args.Value;
                }

                Stats?.Invoke(this, args);
            }

            EndStats?.Invoke(this, EventArgs.Empty);
        }

        private void ParseImage2(byte[] packet, int offset, int end)
        {
            var args = new Image2EventArgs()
            {
                ImageFace = BufferTokenizer.GetUInt32(packet, ref offset),
                ImageFaceSet = BufferTokenizer.GetByte(packet, ref offset),
            };
            // C# evaluates arguments left to right and offset is passed by ref, so the 4-byte
            // length is read first and GetBytes starts just past it.
            args.ImageData = BufferTokenizer.GetBytes(packet, ref offset, BufferTokenizer.GetInt32(packet, ref offset));

            Image2?.Invoke(this, args);
        }

        public class VersionEventArgs : EventArgs
        {
            public int ClientToServerProtocolVersion { get; set; }
            public int ServerToClientProtocolVersion { get; set; }
            public string ClientVersionString { get; set; }
        }

        /// <summary>
        /// One option of a setup reply
        /// </summary>
        public class SetupEventArgs : EventArgs
        {
            public string SetupCommand { get; set; }
            public string SetupValue { get; set; }
        }

        /// <summary>
        /// The player object; a tag of 0 means no player
        /// </summary>
        public class PlayerEventArgs : EventArgs
        {
            public UInt32 tag { get; set; }
            public UInt32 weight { get; set; }
            public UInt32 face { get; set; }
            public string PlayerName { get; set; }
        }

        public class FailureEventArgs : EventArgs
        {
            public string ProtocolCommand { get; set; }
            public string FailureString { get; set; }
        }

        /// <summary>
        /// One event with PlayerNumber 0 and the PlayerCount starts each accountplayers list, then
        /// one event for each character, numbered from 1
        /// </summary>
        public class AccountPlayerEventArgs : EventArgs
        {
            public int PlayerCount { get; set; }
            public int PlayerNumber { get; set; }
            public string Name { get; set; }
            public string Class { get; set; }
            public string Race { get; set; }
            public UInt16 Level { get; set; }
            public string Face { get; set; }
            public string Party { get; set; }
            public string Map { get; set; }
            public UInt16 FaceNumber { get; set; }
        }

        public class QueryEventArgs : EventArgs
        {
            /// <summary>
            /// query flags (CS_QUERY_*)
            /// </summary>
            [Flags]
            public enum QueryFlags
            {
                YesNo = 0x1,
                SingleChar = 0x2,
                HideInput = 0x4,
            }

            /// <summary>
            /// Holds QueryFlags bits as a plain int.
            /// </summary>
            public int Flags { get; set; }
            public string QueryText { get; set; }
        }

        public class SoundEventArgs : EventArgs
        {
            public sbyte X { get; set; }
            public sbyte Y { get; set; }
            public byte Direction { get; set; }
            public byte Volume { get; set; }
            public byte Type { get; set; }
            public string Action { get; set; }
            public string Name { get; set; }
        }

        public class MusicEventArgs : EventArgs
        {
            public string Song { get; set; }
        }

        /// <summary>
        /// One stat of a stats command. Skill stats (SKILLINFO on) carry a level and experience.
        /// </summary>
        public class StatEventArgs : EventArgs
        {
            public CharacterStats Stat { get; set; }
            public Int64 Value { get; set; }
            public string ValueAsString { get; set; }
            public float ValueFloat { get; set; }
            /// <summary>
            /// Truncates Value to 16 bits, the width used for stats without a case of their own.
            /// </summary>
            public Int16 ValueInt16 => (Int16)Value;
            public byte SkillLevel { get; set; }
            public UInt64 SkillExperience { get; set; }
        }

        public class Image2EventArgs : EventArgs
        {
            public UInt32 ImageFace { get; set; }
            public byte ImageFaceSet { get; set; }
            public byte[] ImageData { get; set; }
        }

        public class PickupEventArgs : EventArgs
        {
            public UInt32 Flags { get; set; }
        }
    }
}
