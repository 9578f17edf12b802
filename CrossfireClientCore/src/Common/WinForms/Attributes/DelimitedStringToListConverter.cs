/*
 * Converts between a semicolon-joined string and a List<string> for component property editing.
 * Any other source or target type falls through to the base TypeConverter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Common.WinForms.Attributes
{
    public class DelimitedStringToListConverter : TypeConverter
    {
        protected char Delimiter
        {
            get
            {
                return ';';
            }
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (sourceType == typeof(string));
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType == typeof(string));
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string v)
            {
                // Keeps empty parts: "a;;b" becomes "a", "", "b", and an empty string becomes a
                // list with one empty entry.
                return new List<string>(v.Split(Delimiter));
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is List<string> v)
            {
                // Joining with the same delimiter restores the string the list was split from,
                // unless an entry itself contains a semicolon.
                return string.Join(Delimiter.ToString(), v);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
