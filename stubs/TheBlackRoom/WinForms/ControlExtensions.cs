// Replacement for the author's helper library (TheBlackRoom.*): called members only.
using System.Windows.Forms;

namespace TheBlackRoom.WinForms.Extensions
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Runs the code on the control's own thread, invoking when called from another thread.
        /// </summary>
        public static void UIThread(this Control control, MethodInvoker code)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(code);
                return;
            }

            code.Invoke();
        }
    }
}
