using System.ComponentModel;

/// <summary>
/// A property category that a PropertyGrid shows in VisualOrder rather than by name: the grid
/// sorts categories by their text, so the text is led by tabs, fewer for a later category, which
/// the grid doesn't draw.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Property)]
public class SortedCategoryAttribute : CategoryAttribute
{
    const int MaxVisualOrder = 32;

    public SortedCategoryAttribute(string category) : base(category) { }

    public SortedCategoryAttribute(string category, int visualOrder) : base(category)
    {
        VisualOrder = visualOrder;
    }

    public int VisualOrder { get; set; }

    protected override string GetLocalizedString(string value)
    {
        return new string('\t', System.Math.Max(0, MaxVisualOrder - VisualOrder)) + value;
    }
}
