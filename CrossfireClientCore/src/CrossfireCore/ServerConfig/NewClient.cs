/*
 * Numeric codes of the Crossfire client–server protocol, written as enums. They cover the
 * drawextinfo message types and subtypes, the text colours, the stat codes, and the bit flags
 * carried in item, stat and update messages. Description attributes give display names where
 * present. The values must match the numbers the server sends, so renumbering a member changes
 * which code it stands for.
 */
using System;
using System.ComponentModel;

namespace CrossfireCore.ServerConfig.NewClient
{
    /// <summary>
    /// drawextinfo message types (MSG_TYPE_*)
    /// </summary>
    public enum MsgTypes
    {
        /// <summary>
        /// Types start at 1, so a type of 0 matches no member.
        /// </summary>
        [Description("Book")] Book = 1,
        [Description("Card")] Card = 2,
        [Description("Paper")] Paper = 3,
        [Description("Sign")] Sign = 4,
        [Description("Monument")] Monument = 5,
        [Description("Dialog")] Dialog = 6,
        [Description("Message of the Day")] MOTD = 7,
        [Description("Administrative")] Admin = 8,
        [Description("Shop")] Shop = 9,
        [Description("Command")] Command = 10,
        [Description("Attribute")] Attribute = 11,
        [Description("Skill")] Skill = 12,
        [Description("Apply")] Apply = 13,
        [Description("Attack")] Attack = 14,
        [Description("Communication")] Communication = 15,
        [Description("Spell")] Spell = 16,
        [Description("Item")] Item = 17,
        [Description("Miscellaneous")] Misc = 18,
        [Description("Victim")] Victim = 19,
        [Description("Client")] Client = 20,
    }

    /// <summary>
    /// Subtypes start at 1 and count up implicitly, so inserting a member shifts every later value:
    /// here DirLeft is 2 and MagicMouth is 5.
    /// </summary>
    public enum MsgSubTypeSign
    {
        Basic = 1, DirLeft, DirRight, DirBoth, MagicMouth,
    }

    public enum MsgSubTypeAdmin
    {
        Rules = 1, News, Player, DM, HiScore, LoadSave, Login, Version, Error,
    }

    public enum MsgSubTypeCommand
    {
        /// <summary>
        /// The list continues onto the next line, so Debug is 10 and NewPlayer is 18.
        /// </summary>
        Who = 1, Maps, Body, Malloc, Weather, Statistics, Config, Info, Quests,
        Debug, Error, Success, Failure, Examine, Inventory, Help, DM, NewPlayer,
    }

    /// <summary>
    /// Client-side messages: the server's MSG_TYPE_CLIENT subtypes, then the client's own
    /// </summary>
    public enum MsgSubTypeClient
    {
        /// <summary>
        /// Implicit numbering again: Metaserver is 7, Error is 9 and Skill is 13.
        /// </summary>
        Config = 1, Server, Command, Query, Debug, Notice, Metaserver, Script, Error,
        Info, Connection, LocalCommand, Skill,
    }

    /// <summary>
    /// drawextinfo colours (NDI_*)
    /// </summary>
    public enum NewDrawInfo
    {
        /// <summary>
        /// No explicit values, so Black is 0 and Tan is 12; the order alone sets the codes.
        /// </summary>
        Black, White, Navy, Red, Orange, Blue, DarkOrange, Green, LightGreen, Grey, Brown, Gold, Tan,
    }

    /// <summary>
    /// stats codes (CS_STAT_*)
    /// </summary>
    public enum CharacterStats
    {
        /// <summary>
        /// Codes 1 to 58 are single stats; the numbering then jumps to 100 for resistances and to
        /// 140 for skills.
        /// </summary>
        [Description("Health")] HP = 1,
        [Description("Max Health")] MAXHP = 2,
        [Description("Mana")] SP = 3,
        [Description("Max Mana")] MAXSP = 4,
        [Description("Strength")] STR = 5,
        [Description("Intelligence")] INT = 6,
        [Description("Wisdom")] WIS = 7,
        [Description("Dexterity")] DEX = 8,
        [Description("Constitution")] CON = 9,
        [Description("Charisma")] CHA = 10,
        /// <summary>
        /// EXP (11) carries 32-bit experience and EXP64 (28) the 64-bit form.
        /// </summary>
        [Description("Experience (32bit)")] EXP = 11,
        [Description("Level")] LEVEL = 12,
        [Description("Weapon Class")] WC = 13,
        [Description("Armour Class")] AC = 14,
        [Description("Damage")] DAM = 15,
        [Description("Armour")] ARMOUR = 16,
        [Description("Speed")] SPEED = 17,
        [Description("Food")] FOOD = 18,
        [Description("Weapon Speed")] WEAP_SP = 19,
        [Description("Range")] RANGE = 20,
        [Description("Title")] TITLE = 21,
        [Description("Power")] POW = 22,
        [Description("Grace")] GRACE = 23,
        [Description("Max Grace")] MAXGRACE = 24,
        [Description("Flags")] FLAGS = 25,
        [Description("Weight Limit")] WEIGHT_LIM = 26,
        [Description("Unused")] UNUSED = 27,
        [Description("Experience")] EXP64 = 28,
        [Description("Attuned")] SPELL_ATTUNE = 29,
        [Description("Repelled")] SPELL_REPEL = 30,
        [Description("Denied")] SPELL_DENY = 31,
        /// <summary>
        /// The race, base and applied blocks each list STR, INT, WIS, DEX, CON, CHA and POW in the
        /// same order, so RSTR + 7 is BSTR (39) and BSTR + 7 is ASTR (46).
        /// </summary>
        [Description("Race Strength")] RSTR = 32,
        [Description("Race Intelligence")] RINT = 33,
        [Description("Race Wisdom")] RWIS = 34,
        [Description("Race Dexterity")] RDEX = 35,
        [Description("Race Constitution")] RCON = 36,
        [Description("Race Charisma")] RCHA = 37,
        [Description("Race Power")] RPOW = 38,
        [Description("Base Strength")] BSTR = 39,
        [Description("Base Intelligence")] BINT = 40,
        [Description("Base Wisdom")] BWIS = 41,
        [Description("Base Dexterity")] BDEX = 42,
        [Description("Base Constitution")] BCON = 43,
        [Description("Base Charisma")] BCHA = 44,
        [Description("Base Power")] BPOW = 45,
        [Description("Applied Strength")] ASTR = 46,
        [Description("Applied Intelligence")] AINT = 47,
        [Description("Applied Wisdom")] AWIS = 48,
        [Description("Applied Dexterity")] ADEX = 49,
        [Description("Applied Constitution")] ACON = 50,
        [Description("Applied Charisma")] ACHA = 51,
        [Description("Applied Power")] APOW = 52,
        /// <summary>
        /// Golem health has its own codes, 53 and 54, apart from the player's HP and MAXHP (1 and
        /// 2).
        /// </summary>
        [Description("Golem Health")] GOLEM_HP = 53,
        [Description("Golem Max Health")] GOLEM_MAXHP = 54,
        [Description("Character Flags")] CHARACTER_FLAGS = 55,
        [Description("God")] GOD = 56,
        [Description("Overload")] OVERLOAD = 57,
        [Description("Item Power")] TOTAL_ITEM_POWER = 58,

        /// <summary>
        /// Resistances run from 100 to 117, one code per attack type.
        /// </summary>
        [Description("Physical")] RESIST_PHYSICAL = 100,
        [Description("Magic")] RESIST_MAGIC = 101,
        [Description("Fire")] RESIST_FIRE = 102,
        [Description("Electricity")] RESIST_ELECTRICITY = 103,
        [Description("Cold")] RESIST_COLD = 104,
        [Description("Confusion")] RESIST_CONFUSION = 105,
        [Description("Acid")] RESIST_ACID = 106,
        [Description("Drain")] RESIST_DRAIN = 107,
        [Description("Ghost Hit")] RESIST_GHOSTHIT = 108,
        [Description("Poison")] RESIST_POISON = 109,
        [Description("Slow")] RESIST_SLOW = 110,
        [Description("Paralyze")] RESIST_PARALYZE = 111,
        [Description("Turn Undead")] RESIST_TURN_UNDEAD = 112,
        [Description("Fear")] RESIST_FEAR = 113,
        [Description("Deplete")] RESIST_DEPLETE = 114,
        [Description("Death")] RESIST_DEATH = 115,
        [Description("Holy Word")] RESIST_HOLYWORD = 116,
        [Description("Blind")] RESIST_BLIND = 117,

        /// <summary>
        /// First of the skill stats: SKILLINFO + n is skill n, sent as a level byte and 64-bit experience
        /// </summary>
        [Description("Skill Info")] SKILLINFO = 140,
    }

    /// <summary>
    /// item2 flags (F_*): the low nibble says how an item is applied
    /// </summary>
    [Flags]
    public enum ItemFlags : UInt32
    {
        /// <summary>
        /// Values 1 to 5 are a code held in the low nibble, not separate bits. HasFlag(Readied) is
        /// therefore also true for Worn (3) and Applied (5). To read the apply state, take value
        /// &amp; 0x0F and compare it whole.
        /// </summary>
        [Description("Readied")] Readied = 1,
        [Description("Wielded")] Wielded = 2,
        [Description("Worn")] Worn = 3,
        [Description("Active")] Active = 4,
        [Description("Applied")] Applied = 5,
        /// <summary>
        /// Bits from 0x10 up are independent and can sit alongside an apply code; 0x0803 is Worn
        /// and Cursed.
        /// </summary>
        [Description("Unidentified")] Unidentified = 0x0010,
        [Description("Read")] Read = 0x0020,
        [Description("Blessed")] Blessed = 0x0100,
        [Description("Unpaid")] Unpaid = 0x0200,
        [Description("Magic")] Magic = 0x0400,
        [Description("Cursed")] Cursed = 0x0800,
        [Description("Damned")] Damned = 0x1000,
        [Description("Open")] Open = 0x2000,
        [Description("No Pickup")] NoPick = 0x4000,
        [Description("Locked")] Inv_Locked = 0x8000,
    }

    /// <summary>
    /// CS_STAT_FLAGS bits (SF_*)
    /// </summary>
    [Flags]
    public enum StatFlags : UInt16
    {
        /// <summary>
        /// Single bits that may be set together; 0x05 means fire on and blind.
        /// </summary>
        [Description("Fire")] FireOn = 0x01,
        [Description("Run")] RunOn = 0x02,
        [Description("Blind")] Blind = 0x04,
        [Description("X-Ray")] XRays = 0x08,
        [Description("Infravision")] Infravision = 0x10,
    }

    /// <summary>
    /// CS_STAT_CHARACTER_FLAGS bits (CF_*)
    /// </summary>
    [Flags]
    public enum CharacterFlags : UInt32
    {
        /// <summary>
        /// Independent bits as well; 0x06 means starving and poisoned.
        /// </summary>
        [Description("Hungry")] Hungry = 0x01,
        [Description("Starving")] Starving = 0x02,
        [Description("Poisoned")] Poisoned = 0x04,
        [Description("Confused")] Confused = 0x08,
        [Description("Paralyzed")] Paralyzed = 0x10,
        [Description("Wizard")] Wizard = 0x20,
    }

    /// <summary>
    /// upditem flags (UPD_*): the fields sent, in this order
    /// </summary>
    [Flags]
    public enum UpdateTypes : Byte
    {
        /// <summary>
        /// Bits rise in field order: flags of 0x12 mean the message carries the flags field, then
        /// the name field, and nothing else.
        /// </summary>
        Location = 0x01,
        Flags = 0x02,
        Weight = 0x04,
        Face = 0x08,
        Name = 0x10,
        Animation = 0x20,
        AnimationSpeed = 0x40,
        NumberOf = 0x80,
    }

    /// <summary>
    /// updspell flags (UPD_SP_*): the fields sent, in this order
    /// </summary>
    [Flags]
    public enum SpellUpdateTypes : Byte
    {
        /// <summary>
        /// The same scheme for spells: 0x05 sends mana, then damage. SpellManager checks these
        /// flags one at a time.
        /// </summary>
        Mana = 0x01,
        Grace = 0x02,
        Damage = 0x04,
    }
}
