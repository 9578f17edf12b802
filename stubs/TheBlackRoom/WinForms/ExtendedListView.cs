// Replacement for the author's helper library (TheBlackRoom.*): called members only.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TheBlackRoom.WinForms.Controls
{
    /// <summary>
    /// ListView that also reports a right click on a column header.
    /// </summary>
    public class ExtendedListView : ListView
    {
        const int WM_CONTEXTMENU = 0x007B;

        public event ColumnClickEventHandler ColumnRightClick;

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
