/*
 * Choices for how far the mouse wheel scrolls: system default, off, or a whole, half, third or
 * quarter page.
 */
using System;

namespace Crossfire.GameSettings
{
    public enum MouseScrollWheelAmounts
    {
        /// <summary>
        /// Zero, so an unset value of this type means Default.
        /// </summary>
        [System.ComponentModel.Description("Windows Default")]
        Default = 0,
        Disabled,
        [System.ComponentModel.Description("Single Page")]
        SinglePage,
        [System.ComponentModel.Description("Half Page")]
        HalfPage,
        [System.ComponentModel.Description("Third Page")]
        ThirdPage,
        [System.ComponentModel.Description("Quarter Page")]
        QuarterPage,
    }
}
