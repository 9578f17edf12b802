/*
 * Adds one image to both of a ListView's image lists and returns the index it got, so the same
 * index works in either view. It returns -1 for a null view or image, when neither list accepts
 * the image, or when the two lists give different indices.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Common.WinForms
{
    public static class ListViewHelper
    {
        public static int AddListViewImage(ListView listView, Image image, ContentAlignment alignment = ContentAlignment.MiddleCenter)
        {
            if (listView == null || image == null)
            {
                return -1;
            }

            int index = -1;

            foreach (var imageList in new[] { listView.SmallImageList, listView.LargeImageList })
            {
                if (imageList != null)
                {
                    var currentIndex = imageList.AddScaledImage(image, alignment);

                    // A list that reports -1 is skipped, so the result can come from just one of
                    // the two lists.
                    if (currentIndex != -1)
                    {
                        if (index == -1)
                        {
                            index = currentIndex;
                        }
                        else
                        {
                            // each image must be added at the same location into each image list
                            if (index != currentIndex)
                            {
                                return -1;
                            }
                        }
                    }
                }
            }

            return index;
        }
    }
}
