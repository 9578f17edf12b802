using System;
using System.ComponentModel;

namespace Common.WinForms.ActionMenuHelper
{
    /// <summary>
    /// Mouse buttons and modifier keys that together run an action of an ActionMenuHelper.
    /// </summary>
    [Flags]
    public enum ActionShortcuts
    {
        [Description("None")]
        None = 0,

        [Description("Left Click")]
        LeftMouseClick = 1 << 0,
        [Description("Right Click")]
        RightMouseClick = 1 << 1,
        [Description("Middle Click")]
        MiddleMouseClick = 1 << 2,

        [Description("Shift")]
        FlagShiftKey = 1 << 16,
        [Description("Ctrl")]
        FlagControlKey = 1 << 17,
        [Description("Alt")]
        FlagAltKey = 1 << 18,
        [Description("Double")]
        FlagMouseDoubleClick = 1 << 19,
    }
}
