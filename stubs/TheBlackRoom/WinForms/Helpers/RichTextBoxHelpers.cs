// Replacement for the author's helper library (TheBlackRoom.*): called members only.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TheBlackRoom.WinForms.Controls;

namespace TheBlackRoom.WinForms.Helpers.RichTextBoxHelpers
{
    /// <summary>
    /// How far one notch of the mouse wheel scrolls a rich text box.
    /// </summary>
    public enum RichTextBoxMouseWheelScrollAmounts
    {
        [Description("System Setting")]
        SystemInformation,
        [Description("Ten Lines")]
        Ten,
    }

    public static class RichTextBoxMouseWheelScrollHelper
    {
        /// <summary>
        /// MouseWheel handler of an ExtendedRichTextBox (the sender): scrolls it by the amount
        /// in lines per wheel notch, or with zoom set and Ctrl held changes its zoom instead.
        /// </summary>
        public static void RichTextBoxMouseWheelScroller(object sender, MouseEventArgs e, RichTextBoxMouseWheelScrollAmounts amount, bool zoom)
        {
            if (!(sender is ExtendedRichTextBox richTextBox))
                return;

            MouseWheelHelper.SuppressPlatformScroll(richTextBox, e, "TextBoxBase_MouseWheel");
            var start = richTextBox.WheelScrollStart;
            int notches = e.Delta / SystemInformation.MouseWheelScrollDelta;

            if (zoom && (Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                richTextBox.SetScrollPosition(start);
                richTextBox.ZoomFactor = Math.Max(0.25f, Math.Min(richTextBox.ZoomFactor + notches * 0.1f, 5f));
                return;
            }

            int lines = amount == RichTextBoxMouseWheelScrollAmounts.Ten ? 10 : SystemInformation.MouseWheelScrollLines;
            int lineHeight = (int)Math.Ceiling(richTextBox.Font.GetHeight() * richTextBox.ZoomFactor);

            richTextBox.SetScrollPosition(new Point(start.X, Math.Max(0, start.Y - lines * lineHeight * e.Delta / SystemInformation.MouseWheelScrollDelta)));
        }
    }
}
