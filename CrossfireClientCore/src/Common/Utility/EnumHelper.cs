namespace Common.Utility
{
    using System;
    using System.Linq;
    using System.Reflection;

    public static class EnumHelper
    {
        /// <summary>
        /// Returns the values for the given enum in the order they have been specified in
        /// the enum declaration.
        /// </summary>
        /// <param name="EnumType">The type of enum to return the values of.</param>
        /// <returns>An Array of the values in the enum.</returns>
        public static Array GetOrderedValues(Type EnumType)
        {
            if (EnumType == null)
            {
                throw new ArgumentNullException(nameof(EnumType));
            }

            if (!EnumType.IsEnum)
            {
                throw new ArgumentException(nameof(EnumType));
            }

            // Metadata tokens follow declaration order, so this gives source order rather than
            // numeric order.
            return EnumType.GetFields()
                .Where(x => x.IsStatic)
                .OrderBy(x => x.MetadataToken)
                .Select(x => x.GetValue(null))
                .ToArray();
        }

        /// <summary>
        /// Orders two values by where they are declared; a value with no single named member, such
        /// as a flag combination, sorts before any named one, and two such values compare equal.
        /// </summary>
        public static int CompareOrderedValues<T>(T x, T y) where T : Enum
        {
            Type enumType = typeof(T);
            FieldInfo xType = enumType.GetField(x.ToString());
            FieldInfo yType = enumType.GetField(y.ToString());

            if(xType != null && yType != null)
            {
                return xType.MetadataToken.CompareTo(yType.MetadataToken);
            }
            else if (xType != null)
            {
                return 1;
            }
            else if (yType != null)
            {
                return -1;
            }
            
            return 0;
        }
    }
}
