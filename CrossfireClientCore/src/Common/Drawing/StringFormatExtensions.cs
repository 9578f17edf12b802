/*
 * Sets both axes of a StringFormat from one ContentAlignment value, so text drawn with that format
 * lands in the same one of the nine positions that the alignment names.
 */
using System.Drawing;

namespace Common.Drawing
{
    public static class StringFormatExtensions
    {
        public static void SetAlignment(this StringFormat format, ContentAlignment alignment)
        {
            // The vertical part (Top, Middle, Bottom) goes to LineAlignment and the horizontal
            // part (Left, Center, Right) goes to Alignment, each as Near, Center or Far. A value
            // that is none of the nine cases leaves the format unchanged.
            switch (alignment)
            {
                // Near means the top edge for LineAlignment and the leading edge for Alignment,
                // which is the left side unless the format lays text out right to left.
                case ContentAlignment.TopLeft:
                    format.LineAlignment = StringAlignment.Near;
                    format.Alignment = StringAlignment.Near;
                    break;

                case ContentAlignment.TopCenter:
                    format.LineAlignment = StringAlignment.Near;
                    format.Alignment = StringAlignment.Center;
                    break;

                case ContentAlignment.TopRight:
                    format.LineAlignment = StringAlignment.Near;
                    format.Alignment = StringAlignment.Far;
                    break;

                case ContentAlignment.MiddleLeft:
                    format.LineAlignment = StringAlignment.Center;
                    format.Alignment = StringAlignment.Near;
                    break;

                case ContentAlignment.MiddleCenter:
                    format.LineAlignment = StringAlignment.Center;
                    format.Alignment = StringAlignment.Center;
                    break;

                case ContentAlignment.MiddleRight:
                    format.LineAlignment = StringAlignment.Center;
                    format.Alignment = StringAlignment.Far;
                    break;

                case ContentAlignment.BottomLeft:
                    format.LineAlignment = StringAlignment.Far;
                    format.Alignment = StringAlignment.Near;
                    break;

                case ContentAlignment.BottomCenter:
                    format.LineAlignment = StringAlignment.Far;
                    format.Alignment = StringAlignment.Center;
                    break;

                // Far on both axes puts the text in the bottom right corner of the layout
                // rectangle.
                case ContentAlignment.BottomRight:
                    format.LineAlignment = StringAlignment.Far;
                    format.Alignment = StringAlignment.Far;
                    break;
            }
        }
    }
}
