/*
 * A flags enum. Bits 0 to 13 each name one mouse button or key, and bits 16 to 19 are modifier
 * flags, so a value can join one of each. Each member carries a Description with the text for it.
 * The last six members are ready-made combinations of a modifier and a key.
 */
using System;
using System.ComponentModel;

namespace Common.WinForms.ActionMenuHelper
{
    /// <summary>
    /// Mouse buttons and modifier keys that together run an action of an ActionMenuHelper. Keys
    /// and a double click combined with | each run the action, with the same modifier keys.
    /// </summary>
    [Flags]
    public enum ActionShortcuts
    {
        /// <summary>
        /// None is 0 and sets no bit, so HasFlag(None) is true for every value.
        /// </summary>
        [Description("None")]
        None = 0,

        [Description("Left Click")]
        LeftMouseClick = 1 << 0,
        [Description("Right Click")]
        RightMouseClick = 1 << 1,
        [Description("Middle Click")]
        MiddleMouseClick = 1 << 2,

        [Description("Enter")]
        Enter = 1 << 3,
        [Description("Del")]
        Delete = 1 << 4,
        [Description("F1")]
        F1 = 1 << 5,
        [Description("F2")]
        F2 = 1 << 6,
        [Description("2")]
        D2 = 1 << 7,
        [Description("D")]
        D = 1 << 8,
        [Description("E")]
        E = 1 << 9,
        [Description("G")]
        G = 1 << 10,
        [Description("I")]
        I = 1 << 11,
        [Description("M")]
        M = 1 << 12,
        [Description("T")]
        T = 1 << 13,

        /// <summary>
        /// The modifiers start at bit 16, leaving bits 14 and 15 unused, so key bits and modifier
        /// bits never overlap.
        /// </summary>
        [Description("Shift")]
        FlagShiftKey = 1 << 16,
        [Description("Ctrl")]
        FlagControlKey = 1 << 17,
        [Description("Alt")]
        FlagAltKey = 1 << 18,
        [Description("Double")]
        FlagMouseDoubleClick = 1 << 19,

        /// <summary>
        /// The combinations are plain ORs, e.g. Ctrl_G is (1 &lt;&lt; 17) | (1 &lt;&lt; 10) =
        /// 131072 + 1024 = 132096.
        /// </summary>
        [Description("Ctrl+2")]
        Ctrl_2 = FlagControlKey | D2,
        [Description("Ctrl+G")]
        Ctrl_G = FlagControlKey | G,
        [Description("Ctrl+Shift+G")]
        Ctrl_Shift_G = FlagControlKey | FlagShiftKey | G,
        [Description("Ctrl+T")]
        Ctrl_T = FlagControlKey | T,
        [Description("Ctrl+Alt+I")]
        Ctrl_Alt_I = FlagControlKey | FlagAltKey | I,
        [Description("Ctrl+Alt+M")]
        Ctrl_Alt_M = FlagControlKey | FlagAltKey | M,
    }
}
