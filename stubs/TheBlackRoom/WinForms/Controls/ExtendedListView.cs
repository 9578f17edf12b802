// Replacement for the author's helper library (TheBlackRoom.*): called members only.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TheBlackRoom.WinForms.Controls
{
    /// <summary>
    /// ListView that also reports a right click on a column header and a change of its View.
    /// </summary>
    public class ExtendedListView : ListView
    {
        const int WM_CONTEXTMENU = 0x007B;
        const int LVM_SETICONSPACING = 0x1000 + 53;

        public event ColumnClickEventHandler ColumnRightClick;
        public event EventHandler<ViewEventArgs> ViewChanged;

        public new View View
        {
            get => base.View;
            set
            {
                if (base.View == value)
                    return;

                base.View = value;
                ViewChanged?.Invoke(this, new ViewEventArgs(value));
            }
        }

        /// <summary>
        /// Adds the image to the small and the large image list and returns its index.
        /// </summary>
        public int AddListViewImage(Image image)
        {
            SmallImageList?.Images.Add(image);
            LargeImageList?.Images.Add(image);

            return (LargeImageList ?? SmallImageList).Images.Count - 1;
        }

        /// <summary>
        /// Sets the distance between icons in the large icon view (Windows only; Mono lays the
        /// icons out by their size).
        /// </summary>
        public void SetIconSpacing(int width, int height)
        {
            var m = Message.Create(Handle, LVM_SETICONSPACING, IntPtr.Zero, (IntPtr)((height << 16) | (width & 0xFFFF)));
            DefWndProc(ref m);
        }

        protected virtual void OnColumnRightClick(ColumnClickEventArgs e)
        {
            ColumnRightClick?.Invoke(this, e);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_CONTEXTMENU)
            {
                var column = GetHeaderColumnAt(PointToClient(Control.MousePosition));
                if (column >= 0)
                {
                    OnColumnRightClick(new ColumnClickEventArgs(column));
                    return;
                }
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// The index of the column whose header is at the point, or -1 when the point is not on
        /// the header.
        /// </summary>
        int GetHeaderColumnAt(Point point)
        {
            if (View != View.Details || HeaderStyle == ColumnHeaderStyle.None || Columns.Count == 0)
                return -1;

            var headerBottom = TopItem != null ? TopItem.Bounds.Top : Font.Height + 8;
            if (point.Y < 0 || point.Y >= headerBottom)
                return -1;

            var columns = new ColumnHeader[Columns.Count];
            foreach (ColumnHeader header in Columns)
                columns[header.DisplayIndex] = header;

            var left = 0;
            foreach (var header in columns)
            {
                if (point.X >= left && point.X < left + header.Width)
                    return header.Index;
                left += header.Width;
            }

            return -1;
        }
    }
}
