/*
 * Fills a ComboBox with key/text pairs, either from a sequence or from an enum's values with their
 * descriptions. The box is bound to its own Items, so the Key becomes the selected value and the
 * text is what is shown. GetSelectedItem reads that key back.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Common.Utility;
using TheBlackRoom.System.Extensions;

namespace Common.WinForms
{
    public static class ComboBoxExtensions
    {
        public static void SetItems<T>(this ComboBox comboBox, IEnumerable<KeyValuePair<T, string>> items)
        {
            // The DataSource is cleared first because WinForms does not allow changes to Items
            // while a data source is bound.
            comboBox.DataSource = null;

            foreach (var item in items)
            {
                comboBox.Items.Add(item);
            }

            comboBox.ValueMember = "Key";
            comboBox.DisplayMember = "Value";
            comboBox.DataSource = comboBox.Items;
        }

        public static void SetItemsFromEnum<T>(this ComboBox comboBox, bool useDeclarationOrder = false)
            where T : struct, System.Enum
        {
            comboBox.DataSource = null;

            foreach (T item in useDeclarationOrder ? EnumHelper.GetOrderedValues(typeof(T)) : System.Enum.GetValues(typeof(T)))
            {
                comboBox.Items.Add(new KeyValuePair<T, string>(item, item.GetDescription()));
            }

            comboBox.ValueMember = "Key";
            comboBox.DisplayMember = "Value";
            comboBox.DataSource = comboBox.Items;
        }

        public static T GetSelectedItem<T>(this ComboBox comboBox)
        {
            // No selection gives default(T). Otherwise SelectedValue is the Key of the chosen
            // pair, and it must be of type T or the cast throws.
            if (comboBox.SelectedIndex == -1)
            {
                return default;
            }

            return (T)comboBox.SelectedValue;
        }
    }
}
