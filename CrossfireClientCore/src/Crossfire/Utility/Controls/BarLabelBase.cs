/*
 * An owner-drawn control that splits its client area at Value / MaxValue into a filled bar part
 * and an empty part. It asks the subclass for the colours of each part and of the text over each,
 * then draws the same centred text twice, so the text changes colour where it crosses the bar
 * edge. Every property setter calls Invalidate, and ResizeRedraw repaints on resize, so the
 * drawing follows the current values.
 */
namespace Crossfire.Utility.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Label that fills the part Value / MaxValue of its width as a bar and draws DisplayText
    /// centred over it. Subclasses choose the colours.
    /// </summary>
    public abstract class BarLabelBase : Control
    {
        private float _Value;
        private float _MaxValue;
        private bool _DrawBorder;
        private string _LabelFormat = "{0} / {1}";

        protected BarLabelBase()
        {
            // UserPaint with AllPaintingInWmPaint sends all drawing through OnPaint, and double
            // buffering avoids flicker when the value changes often.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        [DefaultValue(0F)]
        public float Value
        {
            get { return _Value; }
            set { _Value = value; Invalidate(); }
        }

        [DefaultValue(0F)]
        public float MaxValue
        {
            get { return _MaxValue; }
            set { _MaxValue = value; Invalidate(); }
        }

        [DefaultValue(false)]
        public bool DrawBorder
        {
            get { return _DrawBorder; }
            set { _DrawBorder = value; Invalidate(); }
        }

        /// <summary>
        /// Format of DisplayText: {0} is Value, {1} is MaxValue.
        /// </summary>
        [DefaultValue("{0} / {1}")]
        public string LabelFormat
        {
            get { return _LabelFormat; }
            set { _LabelFormat = value; Invalidate(); }
        }

        [Browsable(false)]
        public string DisplayText => string.Format(LabelFormat, Value, MaxValue);

        /// <summary>
        /// Both colour methods also receive the clamped fraction, so a subclass can choose colours
        /// by fill level.
        /// </summary>
        protected abstract void GetBarColours(float value, float maxValue, float percent, out Color barColour, out Color nobarColour);

        protected abstract void GetTextColours(float value, float maxValue, float percent, out Color barTextColour, out Color nobarTextColour);

        protected override void OnPaint(PaintEventArgs e)
        {
            // Clamped to 0..1, and 0 whenever MaxValue is 0 or less, so no division by zero
            // happens. E.g. Value 30 with MaxValue 120 gives 0.25, and Value 150 gives 1.
            float percent = MaxValue > 0 ? Math.Max(0, Math.Min(1, Value / MaxValue)) : 0;
            GetBarColours(Value, MaxValue, percent, out var barColour, out var nobarColour);
            GetTextColours(Value, MaxValue, percent, out var barTextColour, out var nobarTextColour);

            var rect = ClientRectangle;
            // The bar width is truncated: 0.25 of a 101-pixel width is 25 pixels, and the empty
            // part takes the other 76, so the two parts always cover the full width.
            var barRect = new Rectangle(rect.X, rect.Y, (int)(rect.Width * percent), rect.Height);
            var nobarRect = new Rectangle(barRect.Right, rect.Y, rect.Width - barRect.Width, rect.Height);
            const TextFormatFlags flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine;

            using (var brush = new SolidBrush(barColour))
                e.Graphics.FillRectangle(brush, barRect);
            using (var brush = new SolidBrush(nobarColour))
                e.Graphics.FillRectangle(brush, nobarRect);

            // The text is drawn twice, each time clipped to one part, so each part gets its colour.
            var state = e.Graphics.Save();
            e.Graphics.SetClip(barRect);
            TextRenderer.DrawText(e.Graphics, DisplayText, Font, rect, barTextColour, flags);
            // Restoring drops the bar clip before the second SetClip. Otherwise the second clip
            // would replace a state that is never restored.
            e.Graphics.Restore(state);
            state = e.Graphics.Save();
            e.Graphics.SetClip(nobarRect);
            TextRenderer.DrawText(e.Graphics, DisplayText, Font, rect, nobarTextColour, flags);
            e.Graphics.Restore(state);

            // The border is drawn last in ForeColor, over both parts.
            if (DrawBorder)
                ControlPaint.DrawBorder(e.Graphics, rect, ForeColor, ButtonBorderStyle.Solid);
        }
    }
}
