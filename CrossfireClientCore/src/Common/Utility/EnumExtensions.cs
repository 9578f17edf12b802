/*
 * Extension helpers on enum values. One joins the descriptions of every set flag, two forward
 * declaration-order queries to EnumHelper, and one maps a flags value to the first matching entry
 * of a lookup list.
 */
namespace Common.Utility
{
	using System;
	using System.Collections.Generic;
	using TheBlackRoom.System.Extensions;

	public static class EnumExtensions
	{
		public static String GetDescriptions(this Enum flags, String sep = "|")
		{
			List<String> flagDescs = new List<String>();
			foreach (Enum value in Enum.GetValues(flags.GetType()))
			{
				// HasFlag is true for any member whose bits are all set, including a zero member
				// and combined members; for AudioSetttings.SoundMusic this collects None, Sound,
				// Music and SoundMusic.
				if (flags.HasFlag(value))
				{
					flagDescs.Add(value.GetDescription());
				}
			}

			return String.Join(sep, flagDescs);
		}

		public static Array GetOrderedValues(this Enum e)
		{
			return EnumHelper.GetOrderedValues(e.GetType());
		}

		public static Int32 CompareOrderedValues<T>(this T e, T target) where T : Enum
        {
            return EnumHelper.CompareOrderedValues(e, target);
        }

        public static U LookupFlags<T, U>(this T e, U defaultValue, List<KeyValuePair<T, U>> valueLookup) where T : Enum
        {
            foreach(KeyValuePair<T, U> pair in valueLookup)
            {
                // HasFlag needs all of the key's bits to be set, and list order decides which
                // matching pair wins; with no match, defaultValue is returned.
                if(e.HasFlag(pair.Key))
                {
                    return pair.Value;
                }
            }

            return defaultValue;
        }
	}
}
