/*
 * Runs a delegate on a control's UI thread. If the caller is already on that thread the delegate
 * runs directly; otherwise a thread-pool task blocks in Invoke, so the caller returns without
 * waiting.
 */
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Common.WinForms
{
    public static class ControlExtensions
    {
        public static void UIThreadAsync(this Control ctrl, MethodInvoker action)
        {
            if (ctrl.InvokeRequired)
            {
                Task.Run(() =>
                {
                    ctrl.Invoke(action);
                });
            }
            else
            {
                action();
            }
        }
    }
}
