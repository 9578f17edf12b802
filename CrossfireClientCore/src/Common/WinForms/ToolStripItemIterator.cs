/*
 * Walks a tool strip's items depth first and yields each item after all of its nested drop-down
 * items. Null entries are skipped, and a null strip or collection yields nothing.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using System.Collections;

namespace Common.WinForms
{
    public static class ToolStripItemIterator
    {
        /// <summary>
        /// Iterates over the items in a ToolStrip, including all nested drop down items
        /// </summary>
        public static IEnumerable<ToolStripItem> GetAllToolStripItems(this ToolStrip toolStrip)
        {
            if (toolStrip != null)
            {
                foreach (ToolStripItem item in toolStrip.Items.GetAllToolStripItems())
                {
                    yield return item;
                }
            }
        }

        public static IEnumerable<ToolStripItem> GetAllToolStripItems(this ToolStripItemCollection items)
        {
            if (items != null)
            {
                foreach (ToolStripItem item in items)
                {
                    if (item != null)
                    {
                        // Any ToolStripDropDownItem is descended into, including split and
                        // drop-down buttons, not only menu items.
                        if (item is ToolStripDropDownItem)
                        {
                            // Example: a File menu holding New and Open yields New, Open, then
                            // File. Enumeration is lazy and reads the live collections as it goes.
                            foreach (ToolStripItem subItem in GetAllToolStripItems((item as ToolStripDropDownItem).DropDownItems))
                            {
                                yield return subItem;
                            }
                        }

                        yield return item;
                    }
                }
            }
        }
    }
}
