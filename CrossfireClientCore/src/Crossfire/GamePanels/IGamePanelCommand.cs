namespace Crossfire.GamePanels
{
    /// <summary>
    /// A panel with a command line that others can fill.
    /// </summary>
    public interface IGamePanelCommand
    {
        void SetCommandText(string text, bool append);
    }
}
