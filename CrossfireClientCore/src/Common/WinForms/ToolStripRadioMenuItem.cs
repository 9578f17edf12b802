using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Common.WinForms
{
    /// <summary>
    /// Menu item that behaves like a radio button within its group on the same parent menu.
    /// </summary>
    [DefaultEvent("CheckedChanged")]
    public class ToolStripRadioMenuItem : ToolStripMenuItem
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

        public ToolStripRadioMenuItem()
            : base()
        {
            // Check state is managed by OnClick, so automatic toggling is disabled.
            CheckOnClick = false;
        }

        protected override void OnClick(System.EventArgs e)
        {
            foreach (var button in RadioGroupItems)
            {
                // The clicked item becomes checked even if it already was; the others are
                // unchecked.
                button.Checked = button == this;
            }

            base.OnClick(e);
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IEnumerable<ToolStripRadioMenuItem> RadioGroupItems
        {
            get
            {
                // Without a parent menu, the group is empty and the click only raises the base
                // event.
                var items = GetCurrentParent()?.Items;
                if (items == null)
                {
                    return Enumerable.Empty<ToolStripRadioMenuItem>();
                }

                return items
                    .OfType<ToolStripRadioMenuItem>()
                    .Where(x => x.RadioGroup == this.RadioGroup);
            }
        }

        /// <summary>
        /// Gets the currently checked item for a specific RadioGroup.
        /// </summary>
        /// <param name="Items"></param>
        /// <param name="RadioGroup"></param>
        /// <returns></returns>
        public static ToolStripRadioMenuItem GetCheckedItem(ToolStripItemCollection Items, int RadioGroup = DefaultRadioGroup)
        {
            if (Items == null)
            {
                return null;
            }

            // Returns null when no item in the group is checked.
            return Items
                .OfType<ToolStripRadioMenuItem>()
                .FirstOrDefault(x => x.RadioGroup == RadioGroup && x.Checked);
        }

        /// <summary>
        /// Clicks the item after the currently checked one for a specific RadioGroup and returns it.
        /// </summary>
        /// <param name="Items"></param>
        /// <param name="RadioGroup"></param>
        /// <returns></returns>
        public static ToolStripRadioMenuItem PerformClickNext(ToolStripItemCollection Items, int RadioGroup = DefaultRadioGroup)
        {
            var radioGroupItems = Items?.OfType<ToolStripRadioMenuItem>().Where(x => x.RadioGroup == RadioGroup).ToList();

            if (radioGroupItems == null || radioGroupItems.Count == 0)
            {
                return null;
            }

            // Wraps around: with nothing checked FindIndex gives -1 and the first item is clicked;
            // from the last of 3 items, (2+1)%3 selects the first.
            int index = (radioGroupItems.FindIndex(x => x.Checked) + 1) % radioGroupItems.Count;
            radioGroupItems[index].PerformClick();
            return radioGroupItems[index];
        }
    }
}
