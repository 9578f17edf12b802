/*
 * Shows a floating-point property as a percentage and reads percentage text back as a fraction, so
 * a stored 0.125 appears as 12.50% and typing 12.5% stores 0.125. Conversion is offered only when
 * the property being edited is double, decimal or float. Every method reads that type from the
 * context's PropertyDescriptor, so a context is required.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Common.WinForms
{
    public class PercentConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) && (context.PropertyDescriptor.PropertyType == typeof(double) || context.PropertyDescriptor.PropertyType == typeof(decimal) || context.PropertyDescriptor.PropertyType == typeof(float));
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) && (context.PropertyDescriptor.PropertyType == typeof(double) || context.PropertyDescriptor.PropertyType == typeof(decimal) || context.PropertyDescriptor.PropertyType == typeof(float));
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string stringValue))
            {
                return base.ConvertFrom(context, culture, value);
            }

            // Only the culture's percent sign is removed, and a number typed without it is read
            // the same way, so 50 and 50% both give 0.5.
            stringValue = stringValue.Replace(culture.NumberFormat.PercentSymbol, string.Empty);

            // Text that is empty once the sign is gone, such as a lone %, goes to the base
            // TypeConverter, which throws NotSupportedException.
            if (string.IsNullOrEmpty(stringValue))
            {
                return base.ConvertFrom(context, culture, value);
            }

            if (context.PropertyDescriptor.PropertyType == typeof(double))
            {
                if (double.TryParse(stringValue, out double result))
                {
                    // Dividing by 100 turns the typed percentage into the stored fraction: 12.5
                    // becomes 0.125.
                    return result / 100;
                }
            }
            else if (context.PropertyDescriptor.PropertyType == typeof(decimal))
            {
                if (decimal.TryParse(stringValue, out decimal result))
                {
                    return result / 100.0m;
                }
            }
            else if (context.PropertyDescriptor.PropertyType == typeof(float))
            {
                if (float.TryParse(stringValue, out float result))
                {
                    return result / 100;
                }
            }

            // Text that none of the parsers accept ends up here as well.
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null)
            {
                if (context.PropertyDescriptor.PropertyType == typeof(double))
                {
                    // P2 multiplies by 100 and rounds to two decimals in the culture's percent
                    // pattern, so 0.125 becomes 12.50% under en-US. The value must be boxed as
                    // exactly the property's type for the cast to work.
                    return ((double)value).ToString("P2", culture);
                }
                else if (context.PropertyDescriptor.PropertyType == typeof(decimal))
                {
                    return ((decimal)value).ToString("P2", culture);
                }
                else if (context.PropertyDescriptor.PropertyType == typeof(float))
                {
                    return ((float)value).ToString("P2", culture);
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
