using System.ComponentModel;

/// <summary>
/// A property category that a PropertyGrid shows in VisualOrder rather than by name: the grid
/// sorts categories by their text, so the text is led by characters that sort first and that the
/// grid doesn't draw, fewer for a later category: tabs, or zero-width spaces under Mono, which
/// draws tabs as space.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Property)]
public class SortedCategoryAttribute : CategoryAttribute
{
    const int MaxVisualOrder = 32;
    static readonly char Padding = System.Type.GetType("Mono.Runtime") != null ? '\u200B' : '\t';

    public SortedCategoryAttribute(string category) : base(category) { }

    public SortedCategoryAttribute(string category, int visualOrder) : base(category)
    {
        VisualOrder = visualOrder;
    }

    public int VisualOrder { get; set; }

    protected override string GetLocalizedString(string value)
    {
        return new string(Padding, System.Math.Max(0, MaxVisualOrder - VisualOrder)) + value;
    }
}
