/*
 * Turns Color values into text for saving and reads them back. Known and empty colours keep the
 * ColorConverter's own form, and other colours become hex strings. FromString parses text through
 * the same converter and returns Color.Empty when parsing throws.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace Common.Drawing
{
    public class SerializableColourConverter : ColorConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is Color color)
            {
                if (destinationType == typeof(string))
                {
                    // Empty colours and colours from the KnownColor set go to the base converter,
                    // which writes their names.
                    if (color == Color.Empty || color.IsKnownColor)
                    {
                        return base.ConvertTo(context, culture, value, destinationType);
                    }
                    else if (color.A == 0xff)
                    {
                        // Opaque colours drop the alpha byte: R=255, G=128, B=0 gives #FF8000.
                        return string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
                    }
                    else
                    {
                        // Any other alpha is written first: the same colour at A=0x80 gives
                        // #80FF8000.
                        return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
                    }
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public static string ToString(Color color)
        {
            SerializableColourConverter converter = new SerializableColourConverter();
            return converter.ConvertToString(color);
        }

        public static Color FromString(string color)
        {
            try
            {
                SerializableColourConverter converter = new SerializableColourConverter();
                return (Color)converter.ConvertFromString(color);
            }
            catch
            {
                // A parse failure, such as malformed text, yields Color.Empty instead of an
                // exception.
                return Color.Empty;
            }
        }
    }
}
