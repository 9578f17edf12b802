/*
 * Lets a right-click on a column header pop up HeaderContextMenuStrip at the cursor's screen
 * position, after the base class's own right-click handling. With no menu set, nothing extra
 * happens.
 */
using System.ComponentModel;
using System.Windows.Forms;
using TheBlackRoom.WinForms.Controls;

namespace Common.WinForms
{
    public class ListViewExHeaderClick : ExtendedListView
    {
        [Category("Behavior")]
        [Description("The shortcut menu to display when the user right-clicks the header.")]
        [DefaultValue(null)]
        public ContextMenuStrip HeaderContextMenuStrip { get; set; }

        protected override void OnColumnRightClick(ColumnClickEventArgs e)
        {
            base.OnColumnRightClick(e);
            this.HeaderContextMenuStrip?.Show(Control.MousePosition);
        }
    }
}
