/*
 * A Control base that double-buffers its painting, can take focus and raises clicks, and grabs
 * focus on any mouse press so keyboard input then goes to it.
 */
namespace Crossfire.Utility.Controls
{
    using System.Windows.Forms;

    public class SelectableControl : Control
    {
        public SelectableControl()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.SetStyle(ControlStyles.StandardClick, true);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (!this.Focused)
            {
                this.Focus();
            }
        }
    }
}
