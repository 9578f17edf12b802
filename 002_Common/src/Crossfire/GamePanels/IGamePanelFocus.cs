namespace Crossfire.GamePanels
{
    /// <summary>
    /// The panel that takes keyboard focus back after a command.
    /// </summary>
    public interface IGamePanelFocus
    {
        bool Focus();
    }
}
