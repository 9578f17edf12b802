namespace Crossfire.GamePanels
{
    /// <summary>
    /// A panel that takes the keyboard focus back after a command.
    /// </summary>
    public interface IGamePanelFocus
    {
        bool Focus();
    }
}
