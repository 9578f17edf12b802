namespace Crossfire.Utility.Controls
{
    using System.Drawing;

    /// <summary>
    /// Bar label whose bar is drawn in the fore colour, with its text in the back colour.
    /// </summary>
    public class InvertedBarLabel : BarLabelBase
    {
        protected override void GetBarColours(float value, float maxValue, float percent, out Color barColour, out Color nobarColour)
        {
            barColour = ForeColor;
            nobarColour = BackColor;
        }

        protected override void GetTextColours(float value, float maxValue, float percent, out Color barTextColour, out Color nobarTextColour)
        {
            barTextColour = BackColor;
            nobarTextColour = ForeColor;
        }
    }
}
