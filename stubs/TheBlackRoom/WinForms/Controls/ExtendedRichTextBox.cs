// Replacement for the author's helper library (TheBlackRoom.*): called members only.
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TheBlackRoom.WinForms.Controls
{
    /// <summary>
    /// RichTextBox with scroll position, redraw and line helpers. Windows is driven through the
    /// rich edit messages; Mono's managed text box through its own scroll bars.
    /// </summary>
    public class ExtendedRichTextBox : RichTextBox
    {
        const int WM_SETREDRAW = 0x000B;
        const int EM_GETSCROLLPOS = 0x0400 + 221;
        const int EM_SETSCROLLPOS = 0x0400 + 222;

        static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;

        public void AppendRtf(string rtf)
        {
            Select(TextLength, 0);
            SelectedRtf = rtf;
        }

        /// <summary>
        /// Copies the selection, or the whole text when nothing is selected.
        /// </summary>
        public void CopySelectedOrAll()
        {
            if (SelectionLength > 0)
            {
                Copy();
                return;
            }

            if (TextLength > 0)
            {
                Clipboard.SetText(Text);
            }
        }

        public void DisableRedraw()
        {
            SendMessage(WM_SETREDRAW, IntPtr.Zero);
        }

        public void EnableRedraw()
        {
            SendMessage(WM_SETREDRAW, (IntPtr)1);
            Invalidate();
        }

        /// <summary>
        /// The document position, in pixels, shown at the top left of the box.
        /// </summary>
        public Point GetScrollPosition()
        {
            if (IsMono)
                return new Point(MonoScrollBar("hscroll").Value, MonoScrollBar("vscroll").Value);

            var point = Point.Empty;
            SendPointMessage(EM_GETSCROLLPOS, ref point);
            return point;
        }

        /// <summary>
        /// Scrolls the document position to the top left of the box, as far as the text allows.
        /// </summary>
        public void SetScrollPosition(Point position)
        {
            if (IsMono)
            {
                SetMonoScrollBar(MonoScrollBar("hscroll"), position.X);
                SetMonoScrollBar(MonoScrollBar("vscroll"), position.Y);
                return;
            }

            SendPointMessage(EM_SETSCROLLPOS, ref position);
        }

        public bool GetScrollPositionIsBottom()
        {
            var position = GetScrollPosition();
            ScrollToBottom();
            var bottom = GetScrollPosition();
            SetScrollPosition(position);

            return position.Y >= bottom.Y;
        }

        public void ScrollToBottom()
        {
            SetScrollPosition(new Point(GetScrollPosition().X, int.MaxValue));
        }

        /// <summary>
        /// Removes count lines from firstLine on, also from a read-only box.
        /// </summary>
        public void RemoveLine(int firstLine, int count)
        {
            int start = GetFirstCharIndexFromLine(firstLine);
            int end = GetFirstCharIndexFromLine(firstLine + count);
            if (start < 0 || count <= 0)
                return;
            if (end < 0)
                end = TextLength;

            bool readOnly = ReadOnly;
            ReadOnly = false;
            Select(start, end - start);
            SelectedText = string.Empty;
            ReadOnly = readOnly;
        }

        /// <summary>
        /// Where a mouse wheel turn started from: Mono scrolls the box from its own MouseWheel
        /// handler before the ones added later run.
        /// </summary>
        internal Point WheelScrollStart { get; private set; }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            WheelScrollStart = GetScrollPosition();
            base.OnMouseWheel(e);
        }

        ScrollBar MonoScrollBar(string name)
        {
            return (ScrollBar)typeof(TextBoxBase).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this);
        }

        static void SetMonoScrollBar(ScrollBar scrollBar, int value)
        {
            // Mono disables a scroll bar whose text fits, leaving its range stale.
            int maximum = !scrollBar.Enabled ? scrollBar.Minimum : Math.Max(scrollBar.Minimum, scrollBar.Maximum - Math.Max(1, scrollBar.LargeChange) + 1);
            scrollBar.Value = Math.Max(scrollBar.Minimum, Math.Min(value, maximum));
        }

        void SendMessage(int msg, IntPtr wParam)
        {
            var m = Message.Create(Handle, msg, wParam, IntPtr.Zero);
            DefWndProc(ref m);
        }

        void SendPointMessage(int msg, ref Point point)
        {
            var buffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Point)));
            try
            {
                Marshal.StructureToPtr(point, buffer, false);
                var m = Message.Create(Handle, msg, IntPtr.Zero, buffer);
                DefWndProc(ref m);
                point = (Point)Marshal.PtrToStructure(buffer, typeof(Point));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
