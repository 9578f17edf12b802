using System.Drawing;
using System.Windows.Forms;
using Common.Drawing;

namespace Common.WinForms
{
    public static class ImageListExtensions
    {
        /// <summary>
        /// Returns the new image's index, or -1 for a null image, in which case nothing is added.
        /// </summary>
        public static int AddScaledImage(this ImageList imageList, Image image, ContentAlignment alignment = ContentAlignment.MiddleCenter)
        {
            if (image == null)
            {
                return -1;
            }

            Rectangle originalBounds = new(Point.Empty, image.Size);
            Rectangle imageListBounds = new(Point.Empty, imageList.ImageSize);
            Rectangle scaledBounds = originalBounds.ScaleAspect(imageListBounds);
            scaledBounds = scaledBounds.AlignInside(imageListBounds, alignment);
            // An image already of the list's size is added as is. Any other image is drawn into a
            // new bitmap of the list's size, whose uncovered area stays transparent.
            if (image.Size == imageList.ImageSize)
            {
                imageList.Images.Add(image);
            }
            else
            {
                Bitmap bitmap = new(imageList.ImageSize.Width, imageList.ImageSize.Height);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.DrawImage(image, scaledBounds, originalBounds, GraphicsUnit.Pixel);
                }
                imageList.Images.Add(bitmap);
            }
            // Add appends to the end, so the last index is the new image.
            return imageList.Images.Count - 1;
        }
    }
}
