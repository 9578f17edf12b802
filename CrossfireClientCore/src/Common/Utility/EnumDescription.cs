/*
 * Converts strings to enum values in two steps. It first looks for a member whose
 * DescriptionAttribute text matches the string, then falls back to ordinary Enum.Parse on member
 * names or numbers. TryParse reports failure by returning false, while Parse lets the parse
 * exception reach the caller. The overloads without ignoreCase compare ordinally and
 * case-sensitively.
 */
namespace Common.Utility
{
    using System;
    using System.ComponentModel;
    using System.Reflection;

    public static class EnumDescription
    {
        public static bool TryParse<T>(String value, out T result) where T : Enum
        {
            return TryParse(value, false, out result);
        }

        public static bool TryParse<T>(String value, bool ignoreCase, out T result) where T : Enum
        {
            result = default(T);
            Type enumType = typeof(T);

            // The Enum constraint still admits System.Enum itself, whose IsEnum is false, so this
            // check can still throw.
            if (!enumType.IsEnum)
            {
                throw new ArgumentException(enumType.Name + " is not an enum");
            }

            foreach (FieldInfo field in enumType.GetFields())
            {
                DescriptionAttribute attr = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;

                if (attr != null)
                {
                    // A null value never equals a description, so it falls through to Enum.Parse
                    // below, whose ArgumentNullException is caught and turned into false.
                    if (attr.Description.Equals(value, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
                    {
                        // Parses by the field's name so that the member comes back as T; the first
                        // field returned whose description matches wins.
                        result = (T)Enum.Parse(enumType, field.Name);
                        return true;
                    }
                }
            }

            try
            {
                // Enum.Parse also accepts numeric text and comma-separated names, so "5" succeeds
                // even when no member has the value 5.
                result = (T)Enum.Parse(enumType, value, ignoreCase);
            }
            catch (Exception ex) when (ex is ArgumentNullException || ex is ArgumentException || ex is OverflowException)
            {
                return false;
            }

            return true;
        }

        public static Object Parse(Type enumType, String value)
        {
            return Parse(enumType, value, false);
        }

        /// <summary>
        /// Does the same lookup as TryParse, but an ArgumentException or OverflowException from the
        /// final Enum.Parse reaches the caller.
        /// </summary>
        public static Object Parse(Type enumType, String value, bool ignoreCase)
        {
            if (!enumType.IsEnum)
            {
                throw new ArgumentException(enumType.Name + " is not an enum");
            }

            foreach (FieldInfo field in enumType.GetFields())
            {
                DescriptionAttribute attr = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;

                if (attr != null)
                {
                    if (attr.Description.Equals(value, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
                    {
                        return Enum.Parse(enumType, field.Name);
                    }
                }
            }

            return Enum.Parse(enumType, value, ignoreCase);
        }
    }
}
