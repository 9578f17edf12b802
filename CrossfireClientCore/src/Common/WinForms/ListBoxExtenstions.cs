/*
 * Drawing helpers for owner-drawn list items built on DrawItemEventArgs. DrawString paints through
 * GDI+ (Graphics.DrawString) and DrawText paints through GDI (TextRenderer). Any bounds, font or
 * colour left null falls back to the event's own value. The DrawDefault overloads paint a whole
 * item: background, then text, then the focus rectangle. The two small classes at the end forward
 * to DrawString with a fixed argument order.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Common.WinForms
{
    public static class ListBoxExtenstions
    {
        public static void DrawString(this DrawItemEventArgs e, string text, Rectangle? bounds, Font font = null, Color? foreColor = null, StringFormat stringFormat = null)
        {
            // Null, empty or whitespace-only text returns before any fallback is resolved, so
            // nothing at all is drawn.
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            if (!bounds.HasValue)
            {
                bounds = e.Bounds;
            }

            if (font == null)
            {
                font = e.Font;
            }

            if (!foreColor.HasValue)
            {
                foreColor = e.ForeColor;
            }

            // The brush is created for this one draw and disposed right after it.
            using (var brush = new SolidBrush(foreColor.Value))
            {
                e.Graphics.DrawString(text, font, brush, bounds.Value, stringFormat);
            }
        }

        public static void DrawText(this DrawItemEventArgs e, string text, Rectangle? bounds, Font font = null, Color? foreColor = null, Color? backColor = null, TextFormatFlags? formatFlags = null)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            if (!bounds.HasValue)
            {
                bounds = e.Bounds;
            }

            if (font == null)
            {
                font = e.Font;
            }

            if (!foreColor.HasValue)
            {
                foreColor = e.ForeColor;
            }

            if (!backColor.HasValue)
            {
                backColor = e.BackColor;
            }

            if (!formatFlags.HasValue)
            {
                // Supplied flags replace these defaults entirely. For example, passing
                // TextFormatFlags.Left alone (value 0) drops both SingleLine and VerticalCenter.
                formatFlags = TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;
            }

            TextRenderer.DrawText(e.Graphics, text, font, bounds.Value, foreColor.Value, backColor.Value, formatFlags.Value);
        }

        public static void DrawBackground(this DrawItemEventArgs e, Color backColor)
        {
            using (var brush = new SolidBrush(backColor))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }
        }

        public static void DrawDefault(this DrawItemEventArgs e, ListBox listBox)
        {
            // The framework's own DrawBackground fills with e.BackColor, which follows the
            // selected state. The Color overload above always paints the colour it is given.
            e.DrawBackground();

            // Index can be -1, for example when the list is empty, or can lie beyond Items. In
            // that case only the background and focus rectangle are drawn.
            if (listBox != null && (e.Index >= 0 && e.Index < listBox.Items.Count))
            {
                // GetItemText applies the list box's DisplayMember and formatting, so the text
                // matches what the stock control would show.
                TextRenderer.DrawText(e.Graphics, listBox.GetItemText(listBox.Items[e.Index]), e.Font,
                     e.Bounds, e.ForeColor, e.BackColor, TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
            }

            e.DrawFocusRectangle();
        }

        public static void DrawDefault(this DrawItemEventArgs e, object drawItem)
        {
            e.DrawBackground();

            using (var brush = new SolidBrush(e.ForeColor))
            {
                // Unlike the ListBox overload, this goes through GDI+ with no format, so text
                // starts at the top-left of the bounds instead of being vertically centred.
                e.Graphics.DrawString(drawItem?.ToString(), e.Font, brush, e.Bounds);
            }

            e.DrawFocusRectangle();
        }
    }

    /// <summary>
    /// DrawString under the parameter names of other callers (two classes, as the signatures are
    /// the same).
    /// </summary>
    public static class ListBoxDrawStringFormatExtensions
    {
        public static void DrawString(this DrawItemEventArgs e, string text, Rectangle bounds, Color foreColour, StringFormat format)
        {
            // Font is passed as null so DrawString falls back to e.Font.
            ListBoxExtenstions.DrawString(e, text, bounds, null, foreColour, format);
        }
    }

    public static class ListBoxDrawStringClipExtensions
    {
        public static void DrawString(this DrawItemEventArgs e, string text, Rectangle clipRectangle, Color foreColour, StringFormat stringFormat)
        {
            ListBoxExtenstions.DrawString(e, text, clipRectangle, null, foreColour, stringFormat);
        }
    }
}
