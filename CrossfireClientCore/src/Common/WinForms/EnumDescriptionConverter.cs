/*
 * Converts enum values to and from the text in their Description attributes, so a property grid
 * can show and accept readable names. Values without a description fall back to their ordinary
 * names.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Common.WinForms
{
    public class EnumDescriptionConverter : EnumConverter
    {
        private Type _enumType;

        public EnumDescriptionConverter(Type type)
            : base(type)
        {
            _enumType = type;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Looks for the first public field whose Description equals the text exactly, case
            // included, and parses that field's name. If none matches, the base EnumConverter
            // tries the text as a member name.
            foreach (FieldInfo fi in _enumType.GetFields())
            {
                if (Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute)) is DescriptionAttribute dna)
                {
                    if (dna.Description == (string)value)
                    {
                        return Enum.Parse(_enumType, fi.Name);
                    }
                }
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // ToString names a single member, so GetField finds it. A combined flags value or an
            // undefined number gives text such as "A, B" or "5", no field matches, and that text
            // is returned as is. A string comes back whatever destinationType asks for.
            FieldInfo fi = value.GetType().GetField(value.ToString());
            if (fi == null)
            {
                return value.ToString();
            }

            if (Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute)) is DescriptionAttribute dna)
            {
                return dna.Description;
            }

            return value.ToString();
        }
    }
}
