/*
 * A ListBox that remembers which item the mouse is over. When items are drawn, that item's text is
 * painted in the system hot-track colour unless the item is selected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Common.WinForms
{
    public class HottrackListBox : ListBox
    {
        public HottrackListBox()
        {
            // Double buffering with all painting done in WM_PAINT cuts flicker when items are
            // redrawn as the mouse moves.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        [System.ComponentModel.Browsable(false)]
        public int HottrackIndex
        {
            get
            {
                return _HottrackIndex;
            }
            private set
            {
                // The event fires only when the index actually changes, not on every mouse move
                // inside the same item.
                if (_HottrackIndex != value)
                {
                    _HottrackIndex = value;
                    HottrackIndexChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        private int _HottrackIndex = -1;

        [System.ComponentModel.Category("Behavior")]
        public event EventHandler HottrackIndexChanged;

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // IndexFromPoint gives -1 over empty space below the last item, which clears the hot
            // item just as leaving the control does.
            HottrackIndex = IndexFromPoint(e.Location);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            HottrackIndex = -1;
        }

        /// <summary>
        /// Runs only when DrawMode makes the box owner-drawn. The hot item gets fresh event
        /// arguments with HotLight added to its state, and base.OnDrawItem passes them to DrawItem
        /// handlers.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index == HottrackIndex)
            {
                Color foreColour = e.ForeColor;
                Color backColour = e.BackColor;

                if (!e.State.HasFlag(DrawItemState.Selected))
                {
                    foreColour = SystemColors.HotTrack;
                }

                base.OnDrawItem(new DrawItemEventArgs(e.Graphics, e.Font, e.Bounds, e.Index, e.State | DrawItemState.HotLight, foreColour, backColour));

                return;
            }

            base.OnDrawItem(e);
        }
    }
}
