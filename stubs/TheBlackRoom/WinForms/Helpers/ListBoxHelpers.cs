// Replacement for the author's helper library (TheBlackRoom.*): called members only.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TheBlackRoom.WinForms.Helpers.ListBoxHelpers
{
    /// <summary>
    /// How far one notch of the mouse wheel scrolls a list box.
    /// </summary>
    public enum ListBoxMouseWheelScrollAmounts
    {
        [Description("System Setting")]
        WheelDeltaDevice,
        [Description("One Item")]
        OneItem,
        [Description("Five Items")]
        Mouse5Lines,
    }

    public static class ListBoxMouseWheelScrollHelper
    {
        /// <summary>
        /// MouseWheel handler: scrolls the list box (the sender) by the amount per wheel notch,
        /// instead of the platform's own scrolling.
        /// </summary>
        public static void ListBoxMouseWheelScroller(object sender, MouseEventArgs e, ListBoxMouseWheelScrollAmounts amount)
        {
            if (!(sender is ListBox listBox))
                return;

            int start = listBox.TopIndex;
            MouseWheelHelper.SuppressPlatformScroll(listBox, e, "OnMouseWheelLB");

            int items = amount == ListBoxMouseWheelScrollAmounts.OneItem ? 1
                : amount == ListBoxMouseWheelScrollAmounts.Mouse5Lines ? 5
                : SystemInformation.MouseWheelScrollLines;

            int top = start - items * e.Delta / SystemInformation.MouseWheelScrollDelta;
            listBox.TopIndex = Math.Max(0, Math.Min(top, listBox.Items.Count - 1));
        }
    }
}
