/*
 * Lets any control drag or resize the window it sits on. Each Enable method hooks MouseDown, and
 * the handler passes the click to Windows as if it were on the form's title bar or its
 * bottom-right sizing corner, so the system's own move or resize loop takes over.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Common.WinForms
{
    public static class ControlMoveExtensions
    {
        /// <summary>
        /// Non-client left-button-down message; the hit-test code sent with it tells Windows which
        /// part of the frame was pressed.
        /// </summary>
        public const Int32 WM_NCLBUTTONDOWN = 0xA1;
        public const Int32 HT_CAPTION = 0x2;
        public const Int32 HTBOTTOMRIGHT = 17;

        [DllImport("user32.dll")]
        public static extern Int32 SendMessage(IntPtr hWnd, Int32 Msg, Int32 wParam, Int32 lParam);

        [DllImport("user32.dll")]
        public static extern Boolean ReleaseCapture();

        public static void EnableMoveFormOnMouseDown(this Control control)
        {
            control.MouseDown += Control_MouseDownMove;
        }

        private static void Control_MouseDownMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            // Move needs the left button with no modifier keys held, which keeps it apart from the
            // Shift-drag resize when a control has both handlers.
            if (Control.ModifierKeys != default)
            {
                return;
            }

            if (sender is not Control control)
            {
                return;
            }

            Form parent = control.FindForm();
            if (parent == null)
            {
                return;
            }

            // The control captured the mouse on the press; releasing it first lets the window
            // manager's move loop take over the mouse.
            ReleaseCapture();
            SendMessage(parent.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
        }

        public static void EnableResizeFormOnMouseDown(this Control control)
        {
            control.MouseDown += Control_MouseDownResize;
        }

        private static void Control_MouseDownResize(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            // Resize starts only while Shift is down, and other modifiers held with Shift do not
            // block it.
            if (!Control.ModifierKeys.HasFlag(Keys.Shift))
            {
                return;
            }

            if (sender is not Control control)
            {
                return;
            }

            Form parent = control.FindForm();
            if (parent == null)
            {
                return;
            }

            ReleaseCapture();
            SendMessage(parent.Handle, WM_NCLBUTTONDOWN, HTBOTTOMRIGHT, 0);
        }
    }
}
