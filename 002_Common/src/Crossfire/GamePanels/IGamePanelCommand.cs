namespace Crossfire.GamePanels
{
    /// <summary>
    /// A panel with a command box that key bindings in edit mode type into.
    /// </summary>
    public interface IGamePanelCommand
    {
        void SetCommandText(string Command, bool Append);
    }
}
