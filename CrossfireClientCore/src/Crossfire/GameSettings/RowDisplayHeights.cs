namespace Crossfire.GameSettings
{
    using System.ComponentModel;

    /// <summary>
    /// Row or image heights; each value is the height in pixels.
    /// </summary>
    public enum RowDisplayHeights
    {
        [Description("16 pixels")]
        _16 = 16,
        [Description("24 pixels")]
        _24 = 24,
        [Description("32 pixels")]
        _32 = 32,
        [Description("48 pixels")]
        _48 = 48,
        [Description("64 pixels")]
        _64 = 64,
    }
}
