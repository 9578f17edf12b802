// Replacement for the author's helper library (TheBlackRoom.*): called members only.
using System;
using System.Reflection;
using System.Windows.Forms;

namespace TheBlackRoom.WinForms.Helpers
{
    static class MouseWheelHelper
    {
        /// <summary>
        /// Keeps the control from scrolling by itself for the wheel: Windows skips it for a
        /// handled event, Mono's controls scroll from a MouseWheel handler of their own (named
        /// monoHandler), which is taken off.
        /// </summary>
        internal static void SuppressPlatformScroll(Control control, MouseEventArgs e, string monoHandler)
        {
            if (e is HandledMouseEventArgs handled)
                handled.Handled = true;

            for (var type = control.GetType(); type != null; type = type.BaseType)
            {
                var method = type.GetMethod(monoHandler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (method != null)
                {
                    control.MouseWheel -= (MouseEventHandler)Delegate.CreateDelegate(typeof(MouseEventHandler), control, method);
                    return;
                }
            }
        }
    }
}
