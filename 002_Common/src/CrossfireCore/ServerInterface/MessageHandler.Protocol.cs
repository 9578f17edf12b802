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
        public event EventHandler<EventArgs> AddMeSuccess;
        public event EventHandler<EventArgs> AddMeFailed;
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

        partial void AddProtocolParsers()
        {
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
