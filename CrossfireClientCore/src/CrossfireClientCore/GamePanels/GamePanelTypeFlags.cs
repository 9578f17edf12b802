namespace CrossfireClientCore.GamePanels
{
    using System;

    /// <summary>
    /// Kinds of game panel that can be switched off in the settings; None is a normal panel.
    /// </summary>
    [Flags]
    public enum GamePanelTypeFlags
    {
        None = 0,
        DungeonMaster = 1,
        Secondary = 2,
        External = 4,
        Experimental = 8,
        Debug = 16,
        Obsolete = 32,
    }
}
