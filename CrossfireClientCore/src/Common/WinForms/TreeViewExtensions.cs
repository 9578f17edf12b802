/*
 * Tree node counterparts of the list box drawing helpers, for owner-drawn TreeViews.
 * DrawTreeNodeEventArgs carries no font or colours, so defaults come from the node first and then
 * from its tree. Blank text is skipped. DrawString uses GDI+, and DrawText uses TextRenderer with
 * single-line, vertically centred defaults.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Common.WinForms
{
    public static class TreeViewExtensions
    {
        public static void DrawString(this DrawTreeNodeEventArgs e, string text, Rectangle? bounds, Font font = null, Color? foreColor = null, StringFormat stringFormat = null)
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
                // NodeFont is null unless it was set on that node, so the tree's font is used in
                // the usual case.
                font = e.Node?.NodeFont ?? e.Node?.TreeView?.Font;
            }

            if (!foreColor.HasValue)
            {
                // Color is a struct, so ?? alone could not skip an unset node colour;
                // NodeForeColor checks IsEmpty instead.
                foreColor = e.NodeForeColor();
            }

            using (var brush = new SolidBrush(foreColor.Value))
            {
                // The brush lives only for this one draw call.
                e.Graphics.DrawString(text, font, brush, bounds.Value, stringFormat);
            }
        }

        public static void DrawText(this DrawTreeNodeEventArgs e, string text, Rectangle? bounds, Font font = null, Color? foreColor = null, Color? backColor = null, TextFormatFlags? formatFlags = null)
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
                font = e.Node?.NodeFont ?? e.Node?.TreeView?.Font;
            }

            if (!foreColor.HasValue)
            {
                foreColor = e.NodeForeColor();
            }

            if (!backColor.HasValue)
            {
                backColor = e.Node?.BackColor ?? e.Node?.TreeView?.BackColor ?? SystemColors.Control;
            }

            if (!formatFlags.HasValue)
            {
                // Supplied flags replace both defaults rather than adding to them.
                formatFlags = TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;
            }

            TextRenderer.DrawText(e.Graphics, text, font, bounds.Value, foreColor.Value, backColor.Value, formatFlags.Value);
        }

        /// <summary>
        /// The node's own color, else its tree's (a node whose color was never set has the empty
        /// color), else the system window text color when there is no node and no tree.
        /// </summary>
        private static Color NodeForeColor(this DrawTreeNodeEventArgs e)
        {
            if (e.Node != null && !e.Node.ForeColor.IsEmpty)
            {
                return e.Node.ForeColor;
            }

            return e.Node?.TreeView?.ForeColor ?? SystemColors.WindowText;
        }

        public static void DrawBackground(this DrawTreeNodeEventArgs e, Color backColor)
        {
            // Fills e.Bounds with the given colour regardless of the node's selection state.
            using (var brush = new SolidBrush(backColor))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }
        }
    }
}
