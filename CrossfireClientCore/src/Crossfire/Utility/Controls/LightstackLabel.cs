/*
 * Supplies colours to BarLabelBase. The filled bar shades from red at 0 through yellow at 0.5 to
 * green at 1 according to percent, and the empty part uses BackColor. The text over each part
 * starts as ForeColor and is adjusted until it contrasts with that part.
 */
namespace Crossfire.Utility.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class LightstackLabel : BarLabelBase
    {
        private static (float, Color)[] percentColours = new[] {
            (0.00f, Color.Red),
            (0.50f, Color.Yellow),
            (1.00f, Color.Green) };

        protected override void GetBarColours(float value, float maxValue, float percent, out Color barColour, out Color nobarColour)
        {
            barColour = getColorForPercentage(percent);
            nobarColour = this.BackColor;
        }

        protected override void GetTextColours(float value, float maxValue, float percent, out Color barTextColour, out Color nobarTextColour)
        {
            barTextColour = AdjustTextColourForBackground(getColorForPercentage(percent), this.ForeColor);
            nobarTextColour = AdjustTextColourForBackground(this.BackColor, this.ForeColor);
        }

        /// <summary>
        /// Finds the pair of stops around percent and blends them linearly. For 0.25 the loop stops
        /// at the 0.5 stop and blends red and yellow half and half to (255, 127, 0). From 0.5
        /// upward the last pair, yellow to green, is used. Values outside 0 to 1 extrapolate beyond
        /// the end stops, and a channel outside 0 to 255 makes Color.FromArgb throw.
        /// </summary>
        private static Color getColorForPercentage(float percent)
        {
            var index = 1;
            for (; index < percentColours.Length - 1; index++)
            {
                if (percent < percentColours[index].Item1)
                {
                    break;
                }
            }

            var from = percentColours[index - 1];
            var to = percentColours[index];

            float range = to.Item1 - from.Item1;
            float rangedPercent = (percent - from.Item1) / range;
            var inversePercent = 1 - rangedPercent;

            return Color.FromArgb(
                (int)Math.Floor((from.Item2.R * inversePercent) + (to.Item2.R * rangedPercent)),
                (int)Math.Floor((from.Item2.G * inversePercent) + (to.Item2.G * rangedPercent)),
                (int)Math.Floor((from.Item2.B * inversePercent) + (to.Item2.B * rangedPercent)));
        }

        /// <summary>
        /// Relative luminance of an sRGB colour: each channel is linearised, then weighted so green
        /// counts most and blue least.
        /// </summary>
        private static float getLuminance(Color c)
        {
            var rsrgb = c.R / 255.0;
            var gsrgb = c.G / 255.0;
            var bsrgb = c.B / 255.0;

            var r = rsrgb <= 0.03928 ? rsrgb / 12.92 : Math.Pow((rsrgb + 0.055) / 1.055, 2.4);
            var g = gsrgb <= 0.03928 ? gsrgb / 12.92 : Math.Pow((gsrgb + 0.055) / 1.055, 2.4);
            var b = bsrgb <= 0.03928 ? bsrgb / 12.92 : Math.Pow((bsrgb + 0.055) / 1.055, 2.4);

            return (float)(0.2126f * r + 0.7152f * g + 0.0722f * b);
        }

        /// <summary>
        /// Accepts the text colour once the contrast ratio (lighter plus 0.05, divided by darker
        /// plus 0.05) reaches 2.5. Otherwise it darkens the text by 0.25 on a light background, or
        /// lightens it on a dark one, and tries again. Black on white passes at once, with 1.05 /
        /// 0.05 = 21. If a step stops changing the colour, or eleven steps pass, plain black or
        /// white is returned.
        /// </summary>
        private static Color AdjustTextColourForBackground(Color backgroundColour, Color textColour)
        {
            var backLum = getLuminance(backgroundColour);

            var loops = 0;
            var adjustedTextColour = textColour;
            var backgroundIsLight = backgroundColour.GetBrightness() >= 0.5f;
            while (true)
            {
                var textLum = getLuminance(adjustedTextColour);
                if (((Math.Max(textLum, backLum) + 0.05f) / (Math.Min(textLum, backLum) + 0.05f)) >= 2.5f)
                {
                    return adjustedTextColour;
                }

                Color nextTextColour;
                if (backgroundIsLight)
                {
                    nextTextColour = ControlPaint.Dark(adjustedTextColour, 0.25f);
                }
                else
                {
                    nextTextColour = ControlPaint.Light(adjustedTextColour, 0.25f);
                }

                if (adjustedTextColour == nextTextColour)
                {
                    break;
                }

                adjustedTextColour = nextTextColour;

                loops++;
                if (loops > 10)
                {
                    break;
                }
            }

            return backgroundIsLight ? Color.Black : Color.White;
        }
    }
}
