namespace CrossfireClientCore.QuickKeys
{
    /// <summary>
    /// A command dragged onto a quick key, with the title the key shows.
    /// </summary>
    public class QuickKeyParams
    {
        public string Title { get; set; }
        public string Command { get; set; }
    }
}
