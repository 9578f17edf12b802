/*
 * Offers the names of installed font families as a fixed drop-down list for a string property, for
 * example in a property grid.
 */
using System.ComponentModel;
using System.Drawing.Text;
using System.Linq;

namespace Common.WinForms
{
    public class InstalledFontNameConverter : StringConverter
    {
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Blank names are dropped and the rest sorted before duplicates are removed, so the
            // list stays in order.
            return new TypeConverter.StandardValuesCollection(_Fonts.Families.Select(x => x.Name).Where(x => !string.IsNullOrWhiteSpace(x)).OrderBy(x => x).Distinct().ToArray());
        }

        private static readonly InstalledFontCollection _Fonts = new();
    }
}
