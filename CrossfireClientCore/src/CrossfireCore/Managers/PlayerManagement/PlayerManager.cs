/*
 * Keeps one Player object filled from two kinds of messages. The player command sets the tag,
 * weight, face and name and raises an Update at once. Stats arrive framed by BeginStats and
 * EndStats: BeginStats starts a fresh list of names, and each stat is looked up in StatProperties,
 * converted by GetValue and written to the matching property through reflection. EndStats then
 * raises one Update that carries the list. A disconnect swaps in a new, empty Player.
 */
using CrossfireCore.ServerConfig.NewClient;
using CrossfireCore.ServerInterface;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace CrossfireCore.Managers.PlayerManagement
{
    /// <summary>
    /// The player object and its stats. Weights are in kilograms; Speed and WeaponSpeed are scaled
    /// by 100.
    /// </summary>
    public class Player
    {
        /// <summary>
        /// True once a player command has set a nonzero tag; a new Player starts with tag 0.
        /// </summary>
        public Boolean ValidPlayer => PlayerTag != 0;
        public UInt32 PlayerTag { get; set; }
        public String Name { get; set; } = String.Empty;
        public UInt32 Face { get; set; }
        public Single Weight { get; set; }
        public String Title { get; set; }
        public String GodName { get; set; }
        /// <summary>
        /// Holds only the part of the range stat after the colon; RangeType holds the part before
        /// it.
        /// </summary>
        public String Range { get; set; }
        public String RangeType { get; set; }
        /// <summary>
        /// Both flag sets are built with Enum.ToObject, so bits with no named member are kept.
        /// </summary>
        public CharacterFlags CharacterFlags { get; set; }
        public StatFlags StatFlags { get; set; }
        public Int32 Level { get; set; }
        public UInt64 Experience { get; set; }
        /// <summary>
        /// Int16 stats such as this one are read from ValueInt16.
        /// </summary>
        public Int16 Health { get; set; }
        public Int16 MaxHealth { get; set; }
        public Int16 Mana { get; set; }
        public Int16 MaxMana { get; set; }
        public Int16 Grace { get; set; }
        public Int16 MaxGrace { get; set; }
        public Int16 Food { get; set; }
        public Int16 GolemHealth { get; set; }
        public Int16 GolemMaxHealth { get; set; }
        /// <summary>
        /// Scaled on arrival: a speed of 1.25 from the server is stored as 125.
        /// </summary>
        public Single Speed { get; set; }
        public Single WeaponSpeed { get; set; }
        public Int16 WeaponClass { get; set; }
        public Int16 ArmourClass { get; set; }
        public Int16 Damage { get; set; }
        public Int16 ItemPower { get; set; }
        /// <summary>
        /// The server's limit divided by 1000, so 150000 becomes 150.
        /// </summary>
        public Single WeightLimit { get; set; }
        public UInt32 SpellAttune { get; set; }
        public UInt32 SpellRepel { get; set; }
        public UInt32 SpellDeny { get; set; }
        /// <summary>
        /// Each group of seven below (current, base, race, applied) is filled by its own stat codes
        /// in StatProperties.
        /// </summary>
        public Int16 Strength { get; set; }
        public Int16 Dexterity { get; set; }
        public Int16 Intellegence { get; set; }
        public Int16 Wisdom { get; set; }
        public Int16 Constitution { get; set; }
        public Int16 Charisma { get; set; }
        public Int16 Power { get; set; }
        public Int16 BaseStrength { get; set; }
        public Int16 BaseDexterity { get; set; }
        public Int16 BaseIntellegence { get; set; }
        public Int16 BaseWisdom { get; set; }
        public Int16 BaseConstitution { get; set; }
        public Int16 BaseCharisma { get; set; }
        public Int16 BasePower { get; set; }
        public Int16 RaceStrength { get; set; }
        public Int16 RaceDexterity { get; set; }
        public Int16 RaceIntellegence { get; set; }
        public Int16 RaceWisdom { get; set; }
        public Int16 RaceConstitution { get; set; }
        public Int16 RaceCharisma { get; set; }
        public Int16 RacePower { get; set; }
        public Int16 AppliedStrength { get; set; }
        public Int16 AppliedDexterity { get; set; }
        public Int16 AppliedIntellegence { get; set; }
        public Int16 AppliedWisdom { get; set; }
        public Int16 AppliedConstitution { get; set; }
        public Int16 AppliedCharisma { get; set; }
        public Int16 AppliedPower { get; set; }
    }

    /// <summary>
    /// Keeps the Player from the player command and the stats; one Update event per stats packet
    /// names the properties it changed.
    /// </summary>
    public class PlayerManager : DataManager<Player>
    {
        /// <summary>
        /// The Player property each stat sets.
        /// </summary>
        private static readonly Dictionary<CharacterStats, String> StatProperties = new Dictionary<CharacterStats, String>()
        {
            { CharacterStats.HP, nameof(Player.Health) }, { CharacterStats.MAXHP, nameof(Player.MaxHealth) },
            { CharacterStats.SP, nameof(Player.Mana) }, { CharacterStats.MAXSP, nameof(Player.MaxMana) },
            { CharacterStats.GRACE, nameof(Player.Grace) }, { CharacterStats.MAXGRACE, nameof(Player.MaxGrace) },
            { CharacterStats.FOOD, nameof(Player.Food) }, { CharacterStats.LEVEL, nameof(Player.Level) },
            { CharacterStats.EXP64, nameof(Player.Experience) }, { CharacterStats.TITLE, nameof(Player.Title) },
            { CharacterStats.GOD, nameof(Player.GodName) }, { CharacterStats.RANGE, nameof(Player.Range) },
            { CharacterStats.FLAGS, nameof(Player.StatFlags) }, { CharacterStats.CHARACTER_FLAGS, nameof(Player.CharacterFlags) },
            { CharacterStats.GOLEM_HP, nameof(Player.GolemHealth) }, { CharacterStats.GOLEM_MAXHP, nameof(Player.GolemMaxHealth) },
            { CharacterStats.SPEED, nameof(Player.Speed) }, { CharacterStats.WEAP_SP, nameof(Player.WeaponSpeed) },
            { CharacterStats.WC, nameof(Player.WeaponClass) }, { CharacterStats.AC, nameof(Player.ArmourClass) },
            { CharacterStats.DAM, nameof(Player.Damage) }, { CharacterStats.TOTAL_ITEM_POWER, nameof(Player.ItemPower) },
            { CharacterStats.WEIGHT_LIM, nameof(Player.WeightLimit) },
            { CharacterStats.SPELL_ATTUNE, nameof(Player.SpellAttune) }, { CharacterStats.SPELL_REPEL, nameof(Player.SpellRepel) },
            { CharacterStats.SPELL_DENY, nameof(Player.SpellDeny) },
            { CharacterStats.STR, nameof(Player.Strength) }, { CharacterStats.DEX, nameof(Player.Dexterity) },
            { CharacterStats.INT, nameof(Player.Intellegence) }, { CharacterStats.WIS, nameof(Player.Wisdom) },
            { CharacterStats.CON, nameof(Player.Constitution) }, { CharacterStats.CHA, nameof(Player.Charisma) },
            { CharacterStats.POW, nameof(Player.Power) },
            { CharacterStats.BSTR, nameof(Player.BaseStrength) }, { CharacterStats.BDEX, nameof(Player.BaseDexterity) },
            { CharacterStats.BINT, nameof(Player.BaseIntellegence) }, { CharacterStats.BWIS, nameof(Player.BaseWisdom) },
            { CharacterStats.BCON, nameof(Player.BaseConstitution) }, { CharacterStats.BCHA, nameof(Player.BaseCharisma) },
            { CharacterStats.BPOW, nameof(Player.BasePower) },
            { CharacterStats.RSTR, nameof(Player.RaceStrength) }, { CharacterStats.RDEX, nameof(Player.RaceDexterity) },
            { CharacterStats.RINT, nameof(Player.RaceIntellegence) }, { CharacterStats.RWIS, nameof(Player.RaceWisdom) },
            { CharacterStats.RCON, nameof(Player.RaceConstitution) }, { CharacterStats.RCHA, nameof(Player.RaceCharisma) },
            { CharacterStats.RPOW, nameof(Player.RacePower) },
            { CharacterStats.ASTR, nameof(Player.AppliedStrength) }, { CharacterStats.ADEX, nameof(Player.AppliedDexterity) },
            { CharacterStats.AINT, nameof(Player.AppliedIntellegence) }, { CharacterStats.AWIS, nameof(Player.AppliedWisdom) },
            { CharacterStats.ACON, nameof(Player.AppliedConstitution) }, { CharacterStats.ACHA, nameof(Player.AppliedCharisma) },
            { CharacterStats.APOW, nameof(Player.AppliedPower) },
        };

        public PlayerManager(SocketConnection Connection, MessageBuilder Builder, MessageHandler Handler)
            : base(Connection, Builder, Handler)
        {
            Handler.Player += Handler_Player;
            // A new list for each packet keeps the names from the previous packet out of this
            // packet's event.
            Handler.BeginStats += (s, e) => _Updated = new List<String>();
            Handler.Stats += Handler_Stats;
            // The event is raised even when the packet changed nothing in the table, with an empty
            // list; a stat sent twice puts its name in twice.
            Handler.EndStats += (s, e) => OnDataChanged(DataModificationTypes.Update, Player, _Updated);
        }

        /// <summary>
        /// Replaced on disconnect, so listeners should read it again after the Clear event.
        /// </summary>
        public Player Player { get; private set; } = new Player();

        /// <summary>
        /// Starts empty so that stats handled before any BeginStats have a list to go into.
        /// </summary>
        private List<String> _Updated = new List<String>();

        protected override void ClearData()
        {
            // Unlike the list managers, Clear here carries the new empty Player instead of null.
            Player = new Player();
            OnDataChanged(DataModificationTypes.Clear, Player);
        }

        private void Handler_Player(Object sender, MessageHandler.PlayerEventArgs e)
        {
            Player.PlayerTag = e.tag;
            // For example, 75000 becomes 75 kg.
            Player.Weight = e.weight / 1000f;
            Player.Face = e.face;
            Player.Name = e.PlayerName;

            // ValidPlayer is named because it follows PlayerTag; all four names are sent whether
            // or not their values changed.
            OnDataChanged(DataModificationTypes.Update, Player, new[] { nameof(Player.ValidPlayer), nameof(Player.Weight), nameof(Player.Face), nameof(Player.Name) });
        }

        private void Handler_Stats(Object sender, MessageHandler.StatEventArgs e)
        {
            // Stats missing from the table are dropped and add no name to the list.
            if (!StatProperties.TryGetValue(e.Stat, out var name))
            {
                return;
            }

            // Every table entry comes from nameof on a Player member, so the lookup finds a public
            // property.
            var property = typeof(Player).GetProperty(name);
            // For the range stat this first stores the whole text; the split below then overwrites
            // Range.
            property.SetValue(Player, GetValue(e, property));

            // The range is "Range: name"; the part before the colon is its type.
            if (e.Stat == CharacterStats.RANGE)
            {
                var colon = e.ValueAsString.IndexOf(':');
                // "Range: fireball" gives Range "fireball" and RangeType "Range"; text with no
                // colon keeps the whole text as Range and leaves RangeType empty.
                Player.Range = colon < 0 ? e.ValueAsString : e.ValueAsString.Substring(colon + 1).Trim();
                Player.RangeType = colon < 0 ? String.Empty : e.ValueAsString.Substring(0, colon);
                // RangeType is listed too, since this stat is the only thing that changes it.
                _Updated.Add(nameof(Player.RangeType));
            }
            _Updated.Add(name);
        }

        /// <summary>
        /// Chooses the value to store: the three scaled stats first, then by the property's type.
        /// </summary>
        private static Object GetValue(MessageHandler.StatEventArgs e, PropertyInfo property)
        {
            switch (e.Stat)
            {
                case CharacterStats.SPEED:
                case CharacterStats.WEAP_SP:
                    return e.ValueFloat * 100;
                case CharacterStats.WEIGHT_LIM:
                    return Convert.ToSingle(e.Value) / 1000f;
            }

            if (property.PropertyType == typeof(String))
                return e.ValueAsString;
            if (property.PropertyType == typeof(Int16))
                return e.ValueInt16;
            if (property.PropertyType.IsEnum)
                return Enum.ToObject(property.PropertyType, e.Value);
            // The remaining numeric properties, such as Level, Experience and SpellAttune, get the
            // raw value converted to their own type.
            return Convert.ChangeType(e.Value, property.PropertyType);
        }
    }
}
