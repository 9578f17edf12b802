/*
 * Rectangle geometry helpers for layout and drawing. ScaleAspect fits a rectangle into bounds
 * while keeping its aspect ratio. AlignInside places a rectangle of unchanged size at one of nine
 * anchor points. Shrink and the Slice methods carve a rectangle into smaller parts. The integer
 * Rectangle overloads convert to RectangleF, run the float version and round the result with
 * Rectangle.Round.
 */
using System;
using System.Drawing;

namespace Common.Drawing
{
    public static class RectangleExtensions
    {
        public static RectangleF ScaleAspect(this RectangleF SrcRect, RectangleF Bounds, out float scaleFactor)
        {
            // Example: SrcRect 200x100 in Bounds 100x100 gives HeightRatio 1 and WidthRatio 0.5,
            // so scaleFactor is 0.5 and the result is 100x50.
            float HeightRatio = Bounds.Height / SrcRect.Height;
            float WidthRatio = Bounds.Width / SrcRect.Width;

            //Pick the smaller scale factor - this allow the entire image to always appear inside the bounds;
            scaleFactor = Math.Min(HeightRatio, WidthRatio);

            //Produce the new scaled rectangle
            float newHeight = SrcRect.Height * scaleFactor;
            float newWidth = SrcRect.Width * scaleFactor;

            // The position is half of Bounds' size minus half of the new size; in the example
            // above that is 50 - 50 = 0 for X and 50 - 25 = 25 for Y.
            return new RectangleF((Bounds.Width / 2) - (newWidth / 2),
                                  (Bounds.Height / 2) - (newHeight / 2),
                                  newWidth,
                                  newHeight);
        }
        public static RectangleF ScaleAspect(this RectangleF SrcRect, RectangleF Bounds)
        {
            //Didn't care to get the scaleFactor
            float scaleFactor;
            return ScaleAspect(SrcRect, Bounds, out scaleFactor);
        }
        public static Rectangle ScaleAspect(this Rectangle SrcRect, Rectangle Bounds, out float scaleFactor)
        {
            // The out scaleFactor stays the unrounded float; only the returned rectangle is
            // rounded.
            return Rectangle.Round(((RectangleF)SrcRect).ScaleAspect(Bounds, out scaleFactor));
        }

        public static Rectangle ScaleAspect(this Rectangle SrcRect, Rectangle Bounds)
        {
            //Didn't care to get the scaleFactor
            return Rectangle.Round(((RectangleF)SrcRect).ScaleAspect(Bounds));
        }

        public static RectangleF AlignInside(this RectangleF SrcRect, RectangleF Bounds, ContentAlignment Alignmment)
        {
            // SrcRect's size is kept in every case and only X and Y change, so a rectangle larger
            // than Bounds extends past its edges. Example: a 20x10 rectangle placed MiddleCenter
            // in (0, 0, 100, 50) lands at (40, 20).
            switch (Alignmment)
            {
                case ContentAlignment.TopLeft:
                    return new RectangleF(Bounds.X, Bounds.Y, SrcRect.Width, SrcRect.Height);
                case ContentAlignment.TopCenter:
                    return new RectangleF((Bounds.X + Bounds.Width / 2) - SrcRect.Width / 2, Bounds.Y, SrcRect.Width, SrcRect.Height);
                case ContentAlignment.TopRight:
                    return new RectangleF(Bounds.Right - SrcRect.Width, Bounds.Y, SrcRect.Width, SrcRect.Height);
                case ContentAlignment.MiddleLeft:
                    return new RectangleF(Bounds.X, (Bounds.Y + Bounds.Height / 2) - SrcRect.Height / 2, SrcRect.Width, SrcRect.Height);
                case ContentAlignment.MiddleCenter:
                    return new RectangleF((Bounds.X + Bounds.Width / 2) - SrcRect.Width / 2,
                                          (Bounds.Y + Bounds.Height / 2) - SrcRect.Height / 2,
                                          SrcRect.Width, SrcRect.Height);
                case ContentAlignment.MiddleRight:
                    return new RectangleF(Bounds.Right - SrcRect.Width, (Bounds.Y + Bounds.Height / 2) - SrcRect.Height / 2, SrcRect.Width, SrcRect.Height);

                case ContentAlignment.BottomLeft:
                    return new RectangleF(Bounds.X, Bounds.Bottom - SrcRect.Height, SrcRect.Width, SrcRect.Height);
                case ContentAlignment.BottomCenter:
                    return new RectangleF(Bounds.X + Bounds.Width / 2 - SrcRect.Width / 2, Bounds.Bottom - SrcRect.Height, SrcRect.Width, SrcRect.Height);
                case ContentAlignment.BottomRight:
                    return new RectangleF(Bounds.Right - SrcRect.Width, Bounds.Bottom - SrcRect.Height, SrcRect.Width, SrcRect.Height);
            }
            // Any value outside the nine named alignments gets the TopLeft placement.
            return new RectangleF(Bounds.X, Bounds.Y, SrcRect.Width, SrcRect.Height);
        }

        public static Rectangle AlignInside(this Rectangle SrcRect, Rectangle Bounds, ContentAlignment Alignmment)
        {
            return Rectangle.Round(((RectangleF)SrcRect).AlignInside(Bounds, Alignmment));
        }

        /// <summary>
        /// Moves the rectangle's edges inwards: all four by one amount, left/right and top/bottom
        /// by two, or each by its own.
        /// </summary>
        public static void Shrink(ref this Rectangle rect, int all)
        {
            rect.Shrink(all, all, all, all);
        }

        public static void Shrink(ref this Rectangle rect, int horizontal, int vertical)
        {
            // horizontal is applied to both left and right, and vertical to both top and bottom.
            rect.Shrink(horizontal, vertical, horizontal, vertical);
        }

        public static void Shrink(ref this Rectangle rect, int left, int top, int right, int bottom)
        {
            // Each amount moves one edge inward, so (0, 0, 100, 50) shrunk by 5 on all sides
            // becomes (5, 5, 90, 40); negative amounts move edges outward.
            rect = Rectangle.FromLTRB(rect.Left + left, rect.Top + top, rect.Right - right, rect.Bottom - bottom);
        }

        /// <summary>
        /// Each Slice returns the named part of the rectangle (a width, or a share of the height
        /// from 0 to 1) and gives the rest back in remainder.
        /// </summary>
        public static Rectangle SliceLeft(this Rectangle rect, int width, out Rectangle remainder)
        {
            // Example: (10, 0, 100, 20) sliced 30 from the left returns (10, 0, 30, 20) and leaves
            // remainder (40, 0, 70, 20), and both keep the source's height.
            remainder = Rectangle.FromLTRB(rect.Left + width, rect.Top, rect.Right, rect.Bottom);
            return new Rectangle(rect.Left, rect.Top, width, rect.Height);
        }

        public static Rectangle SliceRight(this Rectangle rect, int width, out Rectangle remainder)
        {
            // Mirrors SliceLeft: the returned strip is the rightmost width pixels, and remainder
            // ends where that strip starts.
            remainder = Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right - width, rect.Bottom);
            return Rectangle.FromLTRB(rect.Right - width, rect.Top, rect.Right, rect.Bottom);
        }

        public static Rectangle SliceTopPercent(this Rectangle rect, float percent, out Rectangle remainder)
        {
            // Math.Round rounds half to even by default, so a height of 50 at percent 0.25 gives
            // 12.5, which becomes 12; the slice is 12 tall and remainder is 38.
            int height = (int)Math.Round(rect.Height * percent);
            remainder = Rectangle.FromLTRB(rect.Left, rect.Top + height, rect.Right, rect.Bottom);
            return new Rectangle(rect.Left, rect.Top, rect.Width, height);
        }

        public static Rectangle SliceBottomPercent(this Rectangle rect, float percent, out Rectangle remainder)
        {
            // Rounding works as in SliceTopPercent, but the slice is taken from the bottom edge
            // and remainder keeps the top part.
            int height = (int)Math.Round(rect.Height * percent);
            remainder = Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom - height);
            return Rectangle.FromLTRB(rect.Left, rect.Bottom - height, rect.Right, rect.Bottom);
        }
    }

    /// <summary>
    /// The older ref forms of the Slice methods (an out and a ref overload cannot share a class).
    /// </summary>
    public static class RectangleRefSliceExtensions
    {
        public static Rectangle SliceLeft(this Rectangle rect, int width, ref Rectangle remainder)
        {
            // Whatever remainder held on entry is ignored and overwritten by the out call.
            return rect.SliceLeft(width, out remainder);
        }

        public static Rectangle SliceTopPercent(this Rectangle rect, float percent, ref Rectangle remainder)
        {
            return rect.SliceTopPercent(percent, out remainder);
        }
    }
}
