namespace CrossfireClientCore.QuickKeys
{
    /// <summary>
    /// A dragged command offered in a menu by its own Text.
    /// </summary>
    public class QuickKeyParamMenuItem : QuickKeyParams
    {
        public string Text { get; set; }
    }
}
