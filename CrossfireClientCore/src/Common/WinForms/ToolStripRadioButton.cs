using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Common.WinForms
{
    /// <summary>
    /// A control that simulates a radio button (check box) but has the ability to be placed on a ToolStrip.
    /// </summary>
    [DefaultEvent("CheckedChanged")]
    public class ToolStripRadioButton : ToolStripButton
    {
        /// <summary>
        /// Default identifier used to group radio button controls that are related (loosely coupled).
        /// </summary>
        public const int DefaultRadioGroup = 1;

        /// <summary>
        /// Gets or sets the unique identifier for a group.
        /// </summary>
        [Category("Data"), DefaultValue(DefaultRadioGroup)]
        [Description("Unique identifier for group")]
        public int RadioGroup { get; set; } = DefaultRadioGroup;

        /// <summary>
        /// Raises events when the value of the Checked property changes and unchecks all other radio button controls in the same group.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClick(System.EventArgs e)
        {
            // Only buttons on the same parent strip with the same RadioGroup are unchecked.
            foreach (var button in RadioGroupItems)
            {
                button.Checked = button == this;
            }

            base.OnClick(e);
        }

        /// <summary>
        /// Gets all radio button controls that are associated with a particular RadioGroup that are on the same parent.
        /// </summary>
        /// <value>
        /// An enumerable <see cref="ToolStripRadioButton"/>.
        /// </value>
        public IEnumerable<ToolStripRadioButton> RadioGroupItems
        {
            get
            {
                // An item not yet placed on a strip has no group items.
                var items = GetCurrentParent()?.Items;
                if (items == null)
                {
                    return Enumerable.Empty<ToolStripRadioButton>();
                }

                return items
                    .OfType<ToolStripRadioButton>()
                    .Where(x => x.RadioGroup == this.RadioGroup);
            }
        }

        /// <summary>
        /// Gets the currently checked item for a specific RadioGroup.
        /// </summary>
        /// <param name="Items"></param>
        /// <param name="RadioGroup"></param>
        /// <returns></returns>
        public static ToolStripRadioButton GetCheckedItem(ToolStripItemCollection Items, int RadioGroup = DefaultRadioGroup)
        {
            if (Items == null)
            {
                return null;
            }

            // Returns null when no button in the group is checked.
            return Items
                .OfType<ToolStripRadioButton>()
                .FirstOrDefault(x => x.RadioGroup == RadioGroup && x.Checked);
        }
    }
}
