using CrossfireCore.ServerConfig.NewClient;
using System;

namespace CrossfireCore.Managers.ItemManagement
{
    public enum ItemLocations
    {
        Ground,
        Inventory,
        Container,
    }

    /// <summary>
    /// One object the server told about with item2: on the ground, held by the player or inside a
    /// container. Weights are in kilograms.
    /// </summary>
    public class Item
    {
        private static readonly String[] NumberWords = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "ten",
            "eleven", "twelve", "thirteen", "fourteen", "fifteen", "sixteen", "seventeen", "eighteen", "nineteen", "twenty" };

        public UInt32 Tag { get; set; }
        /// <summary>
        /// The tag of what holds the item: 0 for the ground, the player's tag or a container's.
        /// </summary>
        public UInt32 LocationTag { get; set; }
        public ItemLocations Location { get; set; }
        public String Name { get; set; }
        public String NamePlural { get; set; }
        public UInt32 NumberOf { get; set; }
        public UInt32 Face { get; set; }
        public UInt16 Animation { get; set; }
        public Byte AnimationSpeed { get; set; }
        public ItemFlags Flags { get; set; }
        public UInt16 ClientType { get; set; }
        /// <summary>
        /// The weight of one; the server sends -1 for things that can't be picked up.
        /// </summary>
        public Int32 RawWeight { get; set; }

        public String NameCase => ToCase(Name);
        public String NamePluralCase => ToCase(NamePlural);
        public String NumberOfInWords => NumberOf < NumberWords.Length ? NumberWords[NumberOf] : NumberOf.ToString();
        public Boolean HasWeight => RawWeight != -1;
        public Single Weight => HasWeight ? RawWeight / 1000f : 0;
        public Single TotalWeight => Weight * Math.Max(NumberOf, 1);
        public ItemFlags FlagsNoPick => Flags & ~ItemFlags.NoPick;

        public Boolean IsInContainer => LocationTag != 0 && !IsHeldByPlayer;
        public Boolean IsOnGround => Location == ItemLocations.Ground;
        public Boolean IsApplied => ((UInt32)Flags & 0x0f) != 0;
        public Boolean IsOpen => Flags.HasFlag(ItemFlags.Open);
        public Boolean IsLocked => Flags.HasFlag(ItemFlags.Inv_Locked);
        public Boolean IsCursed => Flags.HasFlag(ItemFlags.Cursed);
        public Boolean IsDamned => Flags.HasFlag(ItemFlags.Damned);
        public Boolean IsBlessed => Flags.HasFlag(ItemFlags.Blessed);
        public Boolean IsMagic => Flags.HasFlag(ItemFlags.Magic);
        public Boolean IsUnidentified => Flags.HasFlag(ItemFlags.Unidentified);
        public Boolean IsUnpaid => Flags.HasFlag(ItemFlags.Unpaid);
        public Boolean IsRead => Flags.HasFlag(ItemFlags.Read);
        public Boolean IsNoPick => Flags.HasFlag(ItemFlags.NoPick);

        internal Boolean IsHeldByPlayer { get; set; }

        /// <summary>
        /// The values the user's item format strings refer to as {0} to {12}.
        /// </summary>
        public Object[] FormatArgs => new Object[]
        {
            Name, NamePlural, NumberOf, NumberOfInWords,
            NumberOf == 1 ? String.Empty : NumberOf.ToString(),
            NumberOf == 1 ? String.Empty : NumberOfInWords,
            Weight, TotalWeight, Tag, Location, Flags, FlagsNoPick, ClientType,
        };

        private static String ToCase(String text)
        {
            return String.IsNullOrEmpty(text) ? text : Char.ToUpper(text[0]) + text.Substring(1);
        }
    }
}
