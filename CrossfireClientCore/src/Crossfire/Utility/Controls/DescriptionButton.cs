/*
 * A Button drawn entirely by its own OnPaint, with the Text in the top third and a second
 * Description string below it in its own font, colour and alignment. Every appearance property
 * setter calls Invalidate, as do the text, size, colour and mouse enter/leave overrides, so the
 * next paint shows the change. Mouse enter and leave toggle a hot-track flag that, together with
 * focus, picks the background colour and decides whether a focus outline is drawn.
 */
namespace Crossfire.Utility.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Windows.Forms;

    using Common.Drawing;

    public class DescriptionButton : Button
    {
        /// <summary>
        /// Shared by the field initialiser and the DefaultValue attribute, so the designer sees the
        /// initial font as the default and does not serialize it.
        /// </summary>
        private const string DefaultDescriptionFont = "Microsoft Sans Serif, 9pt";

        private string _Description = string.Empty;
        private Font _DescriptionFont = (Font)new FontConverter().ConvertFromString(DefaultDescriptionFont);
        private Color _DescriptionTextColour = Color.Black;
        private ContentAlignment _DescriptionTextAlign = ContentAlignment.MiddleLeft;
        /// <summary>
        /// These initial colours must stay in step with the DefaultValue strings on HottrackColour
        /// and SelectedColour, or the designer will treat the initial value as changed.
        /// </summary>
        private Color _HottrackColour = Color.FromArgb(201, 222, 245);
        private Color _SelectedColour = Color.FromArgb(217, 224, 248);

        /// <summary>
        /// True while the mouse is over the button; only OnMouseEnter sets it and only OnMouseLeave
        /// clears it.
        /// </summary>
        private bool _hottrack;

        [Category("Appearance")]
        [DefaultValue("")]
        public string Description
        {
            get
            {
                return this._Description;
            }

            set
            {
                this._Description = value;
                this.Invalidate();
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Font), DefaultDescriptionFont)]
        public Font DescriptionFont
        {
            get
            {
                return this._DescriptionFont;
            }

            set
            {
                this._DescriptionFont = value;
                this.Invalidate();
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "Black")]
        public Color DescriptionTextColour
        {
            get
            {
                return this._DescriptionTextColour;
            }

            set
            {
                this._DescriptionTextColour = value;
                this.Invalidate();
            }
        }

        [Category("Appearance")]
        [DefaultValue(ContentAlignment.MiddleLeft)]
        public ContentAlignment DescriptionTextAlign
        {
            get
            {
                return this._DescriptionTextAlign;
            }

            set
            {
                this._DescriptionTextAlign = value;
                this.Invalidate();
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "201, 222, 245")]
        public Color HottrackColour
        {
            get
            {
                return this._HottrackColour;
            }

            set
            {
                this._HottrackColour = value;
                this.Invalidate();
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "217, 224, 248")]
        public Color SelectedColour
        {
            get
            {
                return this._SelectedColour;
            }

            set
            {
                this._SelectedColour = value;
                this.Invalidate();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            this.Invalidate();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.Invalidate();
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            this.Invalidate();
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            this.Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            this._hottrack = true;
            this.Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this._hottrack = false;
            this.Invalidate();
        }

        /// <summary>
        /// base.OnPaint is not called, so none of the standard Button rendering appears; the
        /// background, both strings and the focus outline are all drawn here.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Calculate backgound colour
            var backColour = this.BackColor;
            var borderRect = this.ClientRectangle;
            borderRect.Shrink(0, 0, 1, 1);
            // Hot-tracking takes priority over focus, so a focused button under the mouse shows
            // HottrackColour and no outline.
            if (this._hottrack)
            {
                backColour = this.HottrackColour;
                borderRect.Shrink(2, 2);
            }
            else if (this.Focused)
            {
                backColour = this.SelectedColour;
            }

            var descRect = this.ClientRectangle;
            // SliceTopPercent returns the top part for the Text and passes the rest back through
            // descRect for the Description.
            var textRect = descRect.SliceTopPercent(0.33f, out descRect);
            using (var backBrush = new SolidBrush(backColour))
            {
                e.Graphics.FillRectangle(backBrush, this.ClientRectangle);
            }

            // One StringFormat serves both strings, with its alignment reset before each draw.
            // HotkeyPrefix.None draws an ampersand literally instead of as a mnemonic underline,
            // and NoClip lets glyphs extend past their rectangle.
            using (var format = new StringFormat
            {
                FormatFlags = StringFormatFlags.NoClip,
                Trimming = StringTrimming.EllipsisCharacter,
                HotkeyPrefix = HotkeyPrefix.None
            })
            {
                // Draw Texts
                if (!string.IsNullOrWhiteSpace(this.Text))
                {
                    format.SetAlignment(this.TextAlign);

                    using (var foreBrush = new SolidBrush(this.ForeColor))
                    {
                        e.Graphics.DrawString(this.Text, this.Font, foreBrush, textRect, format);
                    }
                }

                // Empty or whitespace-only strings are skipped, leaving that area showing only the
                // background.
                if (!string.IsNullOrWhiteSpace(this.Description))
                {
                    format.SetAlignment(this.DescriptionTextAlign);
                    using (var foreBrush = new SolidBrush(this.DescriptionTextColour))
                    {
                        e.Graphics.DrawString(this.Description, this.DescriptionFont, foreBrush, descRect, format);
                    }
                }
            }

            // borderRect comes from the client rectangle after Shrink(0, 0, 1, 1); DrawRectangle
            // covers width plus one pixels, so the rectangle has to be reduced for its right and
            // bottom edges to stay visible.
            if (!this._hottrack && this.Focused)
            {
                e.Graphics.DrawRectangle(Pens.Black, borderRect);
            }
        }
    }
}
