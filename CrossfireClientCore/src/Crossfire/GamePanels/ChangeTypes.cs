namespace Crossfire.GamePanels
{
    /// <summary>
    /// Adding: the instance has just been set. Removing: the instance is about to be replaced.
    /// </summary>
    public enum ChangeTypes
    {
        Adding,
        Removing,
    }
}
