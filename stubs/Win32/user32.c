/*
 * Stand-in for user32.dll on hosts that are not Windows: Mono loads libuser32.so from beside
 * CrossfireClientCore.dll for the DllImports in Common.WinForms.ControlMoveExtensions.
 * Moving a top-level window is the window manager's job here, so these do nothing and return as
 * Windows does when nothing is captured and the message was handled.
 */
#include <stdint.h>

int ReleaseCapture(void)
{
    return 1;
}

int32_t SendMessage(void *hWnd, int32_t msg, int32_t wParam, int32_t lParam)
{
    return 0;
}
