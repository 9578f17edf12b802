/*
 * Holds protocol-level options the client uses when talking to a server: whether to request
 * extended stats, the notification, login and spell-monitoring levels, the protocol version
 * numbers to report, the identification string, and whether to disconnect on a version mismatch.
 * Each numeric option is a plain int whose meaning comes only from its Description text, and each
 * setter goes through the inherited UpdateSetting. Every default is written twice, once in the
 * field initializer and once in DefaultValue, so the two must be changed together.
 */
using static Crossfire.GameInstance;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Xml.Serialization;
using Common.Settings;
using Common.WinForms;

namespace Crossfire.GameSettings
{
    [DefaultProperty("ExtendedStats")]
    public class GameSettingsServerProtocol : SettingsPage
    {
        public const string ID = "serverprotocol";
        public override string SettingsDefaultGroupName { get => "Server Setup"; }
        public override string SettingsDefaultDisplayName { get => "Protocol Options"; }

        private bool _ExtendedStats = true;
        /// <summary>
        /// Request extended stats from the server (formerly XStats)
        /// </summary>
        /// <seealso cref="Crossfire.GameInstance"/>
        [DefaultValue(true)]
        [SortedCategory("Advanced Protocol Options", 2)]
        [DisplayName("Extended Stats")]
        [Description("Request extended stats (base, max, race, applied)")]
        public bool ExtendedStats
        {
            get { return _ExtendedStats; }
            set { UpdateSetting(ref _ExtendedStats, value); }
        }

        /// <summary>
        /// Default 3 is the highest level listed in the description. The setter stores any int it
        /// is given, so keeping the value within 1–3 is left to whoever sets it.
        /// </summary>
        private int _NotificationLevel = 3;
        /// <summary>
        /// The level at which to request notifications 
        /// </summary>
        /// <seealso cref="Crossfire.GameInstance"/>
        [DefaultValue(3)]
        [SortedCategory("Advanced Protocol Options", 2)]
        [DisplayName("Notification Level")]
        [Description("1 = quest, 2 = knowledge, 3 = extra stats and character status flags")]
        public int NotificationLevel
        {
            get { return _NotificationLevel; }
            set { UpdateSetting(ref _NotificationLevel, value); }
        }

        /// <summary>
        /// Default 2 selects "new" from the 0–2 list in the description. As with the other levels,
        /// no range check is made here.
        /// </summary>
        private int _LoginMethod = 2;
        /// <summary>
        /// The login method to use when connecting
        /// </summary>
        /// <seealso cref="Crossfire.GameInstance"/>
        [DefaultValue(2)]
        [SortedCategory("Advanced Protocol Options", 2)]
        [DisplayName("Login Method")]
        [Description("0 = old, 1 = jx, 2 = new")]
        public int LoginMethod
        {
            get { return _LoginMethod; }
            set { UpdateSetting(ref _LoginMethod, value); }
        }

        /// <summary>
        /// Default 2 is the fullest option listed, monitoring spell list changes together with
        /// spell usage; 0 turns monitoring off.
        /// </summary>
        private int _SpellMon = 2;
        /// <summary>
        /// The level at which to request spell list events
        /// </summary>
        /// <seealso cref="Crossfire.GameInstance"/>
        [DefaultValue(2)]
        [SortedCategory("Advanced Protocol Options", 2)]
        [DisplayName("Monitor Spells")]
        [Description("Monitor spell list changes: 0 = off, 1 = on, 2 = on with spell usage")]
        public int SpellMon
        {
            get { return _SpellMon; }
            set { UpdateSetting(ref _SpellMon, value); }
        }

        /// <summary>
        /// The two version numbers are separate overrides. Per the descriptions, the client value
        /// should be at or above what the server requires, and the server value should be at or
        /// below what the server understands. Neither changes the protocol actually spoken. With
        /// the defaults, the client reports understanding 1023 and sends 1030.
        /// </summary>
        private int _ClientProtocolVersion = 1023;
        /// <summary>
        /// Overrides the protocol version number the client understands
        /// </summary>
        /// <seealso cref="Crossfire.GameInstance"/>
        [DefaultValue(1023)]
        [SortedCategory("Protocol Versions", 4)]
        [DisplayName("Client Protocol Version")]
        [Description("Overrides the protocol version number the client understands. Should be equal to (or above) what the server requires. Note this does not change the actual protocol.")]
        public int ClientProtocolVersion
        {
            get { return _ClientProtocolVersion; }
            set { UpdateSetting(ref _ClientProtocolVersion, value); }
        }

        private int _ServerProtocolVersion = 1030;
        /// <summary>
        /// Overrides the protocol version number the client sends
        /// </summary>
        /// <seealso cref="Crossfire.GameInstance"/>
        [DefaultValue(1030)]
        [SortedCategory("Protocol Versions", 4)]
        [DisplayName("Server Protocol Version")]
        [Description("Overrides the protocol version number the client sends. Should be equal to (or below) what the server understands. Note this does not change the actual protocol.")]
        public int ServerProtocolVersion
        {
            get { return _ServerProtocolVersion; }
            set { UpdateSetting(ref _ServerProtocolVersion, value); }
        }

        /// <summary>
        /// The default appears twice, here and in DefaultValue. The two strings must match
        /// character for character, or an untouched page will not count as holding its default.
        /// </summary>
        private string _ClientVersionString = "Crossfire DockWindow Client v0.8.8.0";
        /// <summary>
        /// The string to send to the server to identify the client.
        /// </summary>
        /// <seealso cref="Crossfire.GameInstance"/>
        [DefaultValue("Crossfire DockWindow Client v0.8.8.0")]
        [SortedCategory("Protocol Versions", 4)]
        [DisplayName("Client Version String")]
        [Description("Client Version to send to the server, for identification purposes")]
        public string ClientVersionString
        {
            get { return _ClientVersionString; }
            set { UpdateSetting(ref _ClientVersionString, value); }
        }

        /// <summary>
        /// This property only records the choice. What counts as a mismatch is not decided in this
        /// class.
        /// </summary>
        private bool _DisconnectOnProtocolMismatch = true;
        /// <summary>
        /// Whether to disconnect if the client almost certainly won't work
        /// </summary>
        /// <seealso cref="Crossfire.GameInstance"/>
        [DefaultValue(true)]
        [SortedCategory("Protocol Versions", 4)]
        [DisplayName("Disconnect on protocol mismatch")]
        [Description("If the protocol versions would cause issues with playing, disconnect")]
        public bool DisconnectOnProtocolMismatch
        {
            get { return _DisconnectOnProtocolMismatch; }
            set { UpdateSetting(ref _DisconnectOnProtocolMismatch, value); }
        }
    }
}
