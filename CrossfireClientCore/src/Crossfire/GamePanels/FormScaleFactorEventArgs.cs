/*
 * Carries a width/height scale factor, as a SizeF, to handlers of a scale-change event.
 */
using System.Drawing;

namespace Crossfire.GamePanels
{
    public class FormScaleFactorEventArgs
    {
        public FormScaleFactorEventArgs(SizeF ScaleFactor)
        {
            this.ScaleFactor = ScaleFactor;
        }
        public SizeF ScaleFactor { get; }
    }
}
