// Stand-in for the VS2015 Light, Dark and Blue themes of DockPanelSuite, whose packages are not
// served: plain captions, tabs, auto-hide tabs and dock indicators in each theme's own colours.
// The dock windows, splitters and auto-hide window come from DockPanelSuite's own default theme.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    public class VS2015LightTheme : StandInTheme
    {
        public VS2015LightTheme() : base(Color.FromArgb(0xEE, 0xEE, 0xF2), Color.FromArgb(0x1E, 0x1E, 0x1E),
            Color.FromArgb(0x00, 0x7A, 0xCC), Color.White, Color.FromArgb(0xCC, 0xCE, 0xDB), Color.White)
        {
        }
    }

    public class VS2015DarkTheme : StandInTheme
    {
        public VS2015DarkTheme() : base(Color.FromArgb(0x2D, 0x2D, 0x30), Color.FromArgb(0xF1, 0xF1, 0xF1),
            Color.FromArgb(0x00, 0x7A, 0xCC), Color.White, Color.FromArgb(0x3F, 0x3F, 0x46), Color.FromArgb(0x25, 0x25, 0x26))
        {
        }
    }

    public class VS2015BlueTheme : StandInTheme
    {
        public VS2015BlueTheme() : base(Color.FromArgb(0x29, 0x39, 0x55), Color.White,
            Color.FromArgb(0xFF, 0xF2, 0x9D), Color.Black, Color.FromArgb(0x4D, 0x60, 0x82), Color.FromArgb(0xFF, 0xFF, 0xFF))
        {
        }
    }

    /// <summary>
    /// A theme of six colours: the window background and text, the active caption or tab and its
    /// text, the inactive caption or tab, and the content background.
    /// </summary>
    public abstract class StandInTheme : ThemeBase
    {
        internal readonly Color Back, Text, Active, ActiveText, Inactive, Content;

        protected StandInTheme(Color back, Color text, Color active, Color activeText, Color inactive, Color content)
        {
            Back = back; Text = text; Active = active; ActiveText = activeText; Inactive = inactive; Content = content;

            Skin = new DockPanelSkin();
            ColorPalette = new DockPanelColorPalette(new PaletteFactory(this));
            ToolStripRenderer = new Renderer(this);

            // The default theme's dock windows, splitters, auto-hide window and outline.
            var defaultTheme = (ThemeBase)Activator.CreateInstance(typeof(ThemeBase).Assembly.GetType("WeifenLuo.WinFormsUI.Docking.DefaultTheme"), true);
            foreach (var property in typeof(DockPanelExtender).GetProperties().Where(p => p.CanWrite))
                property.SetValue(Extender, property.GetValue(defaultTheme.Extender));

            Extender.DockPaneCaptionFactory = new Factory(this);
            Extender.DockPaneStripFactory = new Factory(this);
            Extender.AutoHideStripFactory = new Factory(this);
            Extender.PaneIndicatorFactory = new Factory(this);
            Extender.PanelIndicatorFactory = new Factory(this);
        }

        class PaletteFactory : IPaletteFactory
        {
            readonly StandInTheme t;
            public PaletteFactory(StandInTheme theme) { t = theme; }

            /// <summary>
            /// This stub sets only these eight palette entries and leaves the rest at
            /// DockPanelColorPalette's defaults, while DockPanelSuite's VS2015 themes fill the
            /// whole palette from their own theme colour data.
            /// </summary>
            public void Initialize(DockPanelColorPalette palette)
            {
                palette.MainWindowActive.Background = t.Back;
                palette.ToolWindowCaptionActive.Background = t.Active;
                palette.ToolWindowCaptionActive.Text = t.ActiveText;
                palette.ToolWindowCaptionInactive.Background = t.Inactive;
                palette.ToolWindowCaptionInactive.Text = t.Text;
                palette.AutoHideStripDefault.Background = t.Back;
                palette.AutoHideStripDefault.Text = t.Text;
                palette.AutoHideStripDefault.Border = t.Inactive;
            }
        }

        class Factory : DockPanelExtender.IDockPaneCaptionFactory, DockPanelExtender.IDockPaneStripFactory,
            DockPanelExtender.IAutoHideStripFactory, DockPanelExtender.IPaneIndicatorFactory, DockPanelExtender.IPanelIndicatorFactory
        {
            readonly StandInTheme t;
            public Factory(StandInTheme theme) { t = theme; }

            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) => new Caption(pane, t);
            public DockPaneStripBase CreateDockPaneStrip(DockPane pane) => new Strip(pane, t);
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) => new AutoHideStrip(panel, t);
            public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme) => new PaneIndicator(t);
            public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme) => new PanelIndicator(style, t);
        }

        static Color TextOn(Color back) => back.GetBrightness() < 0.5 ? Color.White : Color.Black;

        /// <summary>
        /// Menus, tool and status strips in the theme's colours.
        /// </summary>
        class Renderer : ToolStripProfessionalRenderer
        {
            readonly StandInTheme t;
            public Renderer(StandInTheme theme) : base(new Colours(theme)) { t = theme; RoundedEdges = false; }

            protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
            {
                e.TextColor = e.Item.Selected || e.Item.Pressed ? t.ActiveText : e.ToolStrip is ToolStripDropDown ? TextOn(t.Content) : t.Text;
                base.OnRenderItemText(e);
            }
        }

        class Colours : ProfessionalColorTable
        {
            readonly StandInTheme t;
            public Colours(StandInTheme theme) { t = theme; }

            public override Color ToolStripGradientBegin => t.Back;
            public override Color ToolStripGradientMiddle => t.Back;
            public override Color ToolStripGradientEnd => t.Back;
            public override Color ToolStripBorder => t.Back;
            public override Color MenuStripGradientBegin => t.Back;
            public override Color MenuStripGradientEnd => t.Back;
            public override Color StatusStripGradientBegin => t.Back;
            public override Color StatusStripGradientEnd => t.Back;
            public override Color ToolStripDropDownBackground => t.Content;
            public override Color ImageMarginGradientBegin => t.Content;
            public override Color ImageMarginGradientMiddle => t.Content;
            public override Color ImageMarginGradientEnd => t.Content;
            public override Color MenuBorder => t.Inactive;
            public override Color MenuItemBorder => t.Active;
            public override Color MenuItemSelected => t.Active;
            public override Color MenuItemSelectedGradientBegin => t.Active;
            public override Color MenuItemSelectedGradientEnd => t.Active;
            public override Color MenuItemPressedGradientBegin => t.Inactive;
            public override Color MenuItemPressedGradientEnd => t.Inactive;
            public override Color ButtonSelectedBorder => t.Active;
            public override Color ButtonSelectedGradientBegin => t.Active;
            public override Color ButtonSelectedGradientMiddle => t.Active;
            public override Color ButtonSelectedGradientEnd => t.Active;
            public override Color ButtonCheckedGradientBegin => t.Inactive;
            public override Color ButtonCheckedGradientMiddle => t.Inactive;
            public override Color ButtonCheckedGradientEnd => t.Inactive;
            public override Color ButtonPressedGradientBegin => t.Inactive;
            public override Color ButtonPressedGradientMiddle => t.Inactive;
            public override Color ButtonPressedGradientEnd => t.Inactive;
        }

        static void DrawText(Graphics g, string text, Font font, Rectangle bounds, Color colour, TextFormatFlags flags = TextFormatFlags.Left)
        {
            TextRenderer.DrawText(g, text, font, bounds, colour, flags | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
        }

        /// <summary>
        /// A tool window's caption: its title, an auto-hide button and a close button.
        /// </summary>
        class Caption : DockPaneCaptionBase
        {
            readonly StandInTheme t;
            public Caption(DockPane pane, StandInTheme theme) : base(pane) { t = theme; }

            protected override int MeasureHeight() => Font.Height + 6;

            Rectangle CloseButton => new Rectangle(ClientSize.Width - Height, 0, Height, Height);
            Rectangle AutoHideButton => new Rectangle(ClientSize.Width - 2 * Height, 0, Height, Height);
            bool CanClose => DockPane.ActiveContent?.DockHandler.CloseButton == true && DockPane.ActiveContent.DockHandler.CloseButtonVisible;

            protected override void OnPaint(PaintEventArgs e)
            {
                var back = DockPane.IsActivated ? t.Active : t.Inactive;
                var text = DockPane.IsActivated ? t.ActiveText : t.Text;
                using (var brush = new SolidBrush(back))
                    e.Graphics.FillRectangle(brush, ClientRectangle);

                DrawText(e.Graphics, DockPane.CaptionText, Font, new Rectangle(4, 0, AutoHideButton.Left - 4, Height), text);
                DrawText(e.Graphics, DockHelper.IsDockStateAutoHide(DockPane.DockState) ? "\u25B8" : "\u25BE", Font, AutoHideButton, text, TextFormatFlags.HorizontalCenter);
                if (CanClose)
                    DrawText(e.Graphics, "\u00D7", Font, CloseButton, text, TextFormatFlags.HorizontalCenter);
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                if (!CloseButton.Contains(e.Location) && !AutoHideButton.Contains(e.Location))
                    base.OnMouseDown(e);
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                if (e.Button != MouseButtons.Left)
                    return;

                if (CloseButton.Contains(e.Location) && CanClose)
                    DockPane.ActiveContent.DockHandler.Close();
                else if (AutoHideButton.Contains(e.Location))
                    DockPane.DockState = DockHelper.ToggleAutoHideState(DockPane.DockState);
            }

            protected override void OnRefreshChanges() => Invalidate();
        }

        /// <summary>
        /// The tabs of a pane: along the top for documents, along the bottom for tool windows
        /// (only when a tool window pane holds more than one content).
        /// </summary>
        class Strip : DockPaneStripBase
        {
            readonly StandInTheme t;
            public Strip(DockPane pane, StandInTheme theme) : base(pane) { t = theme; }

            bool Hidden => Appearance == DockPane.AppearanceStyle.ToolWindow && Tabs.Count <= 1;

            protected override int MeasureHeight() => Hidden ? 0 : Font.Height + 8;

            /// <summary>
            /// In this stub, tabs share the strip width, at most 150 pixels each: 600 pixels and 3
            /// tabs gives 150 each, and 10 tabs gives 60 each. They never scroll, so this only
            /// repaints, and there is no tab-list button. DockPanelSuite's VS2015 document strip
            /// offers a window-list button when tabs overflow.
            /// </summary>
            protected override void EnsureTabVisible(IDockContent content) => Invalidate();

            Rectangle TabBounds(int index)
            {
                int width = Tabs.Count == 0 ? 0 : Math.Min(150, ClientSize.Width / Tabs.Count);
                return new Rectangle(index * width, 0, width, ClientSize.Height);
            }

            protected override Rectangle GetTabBounds(Tab tab) => TabBounds(Tabs.IndexOf(tab));

            protected override int HitTest(Point point)
            {
                for (int i = 0; i < Tabs.Count; i++)
                    if (TabBounds(i).Contains(point))
                        return i;
                return -1;
            }

            public override GraphicsPath GetOutline(int index)
            {
                var path = new GraphicsPath();
                path.AddRectangle(RectangleToScreen(TabBounds(index)));
                var pane = DockPane.RectangleToScreen(DockPane.DisplayingRectangle);
                path.AddRectangle(pane);
                return path;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                using (var brush = new SolidBrush(t.Back))
                    e.Graphics.FillRectangle(brush, ClientRectangle);

                for (int i = 0; i < Tabs.Count; i++)
                {
                    var content = Tabs[i].Content;
                    bool active = content == DockPane.ActiveContent;
                    var bounds = TabBounds(i);
                    using (var brush = new SolidBrush(active ? (DockPane.IsActivated ? t.Active : t.Inactive) : t.Back))
                        e.Graphics.FillRectangle(brush, bounds);
                    DrawText(e.Graphics, content.DockHandler.TabText, Font, Rectangle.Inflate(bounds, -4, 0),
                        active && DockPane.IsActivated ? t.ActiveText : t.Text);
                }
            }

            protected override void OnRefreshChanges() => Invalidate();
        }

        /// <summary>
        /// The tabs of auto-hidden contents along the edges of the dock panel.
        /// </summary>
        class AutoHideStrip : AutoHideStripBase
        {
            static readonly DockState[] States = { DockState.DockTopAutoHide, DockState.DockBottomAutoHide, DockState.DockLeftAutoHide, DockState.DockRightAutoHide };
            readonly StandInTheme t;
            public AutoHideStrip(DockPanel panel, StandInTheme theme) : base(panel) { t = theme; }

            protected override int MeasureHeight() => Font.Height + 8;

            /// <summary>
            /// The strip spans the whole panel and leaves the dock windows to its clip region,
            /// which Mono does not honour; at the back it lies under them, the tabs at the edges
            /// uncovered.
            /// </summary>
            protected override void OnLayout(LayoutEventArgs e)
            {
                base.OnLayout(e);
                SendToBack();
            }

            Rectangle[] Layout(DockState state, out IDockContent[] contents)
            {
                contents = GetPanes(state).SelectMany(pane => pane.AutoHideTabs.Select(tab => tab.Content)).ToArray();
                var strip = GetTabStripRectangle(state);
                bool vertical = state == DockState.DockLeftAutoHide || state == DockState.DockRightAutoHide;
                var bounds = new Rectangle[contents.Length];
                for (int i = 0, offset = 0; i < contents.Length; i++)
                {
                    int length = TextRenderer.MeasureText(contents[i].DockHandler.TabText, Font).Width + 12;
                    bounds[i] = vertical ? new Rectangle(strip.X, strip.Y + offset, strip.Width, length) : new Rectangle(strip.X + offset, strip.Y, length, strip.Height);
                    offset += length + 2;
                }
                return bounds;
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                foreach (var state in States)
                {
                    var bounds = Layout(state, out var contents);
                    int index = Array.IndexOf(contents, tab.Content);
                    if (index >= 0)
                        return bounds[index];
                }
                return Rectangle.Empty;
            }

            protected override IDockContent HitTest(Point point)
            {
                foreach (var state in States)
                {
                    var bounds = Layout(state, out var contents);
                    for (int i = 0; i < bounds.Length; i++)
                        if (bounds[i].Contains(point))
                            return contents[i];
                }
                return null;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                using (var back = new SolidBrush(t.Back))
                using (var tab = new SolidBrush(t.Inactive))
                {
                    e.Graphics.FillRectangle(back, ClientRectangle);
                    foreach (var state in States)
                    {
                        var bounds = Layout(state, out var contents);
                        bool vertical = state == DockState.DockLeftAutoHide || state == DockState.DockRightAutoHide;
                        for (int i = 0; i < bounds.Length; i++)
                        {
                            e.Graphics.FillRectangle(tab, Rectangle.Inflate(bounds[i], vertical ? -2 : 0, vertical ? 0 : -2));
                            var text = vertical ? string.Join("\n", contents[i].DockHandler.TabText.ToCharArray()) : contents[i].DockHandler.TabText;
                            TextRenderer.DrawText(e.Graphics, text, Font, bounds[i], t.Text, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The five-way target shown over a pane while dragging: top, left, centre, right, bottom.
        /// </summary>
        class PaneIndicator : Control, DockPanel.IPaneIndicator
        {
            const int Cell = 28;
            readonly StandInTheme t;
            DockStyle status = DockStyle.None;

            public PaneIndicator(StandInTheme theme)
            {
                t = theme;
                Size = new Size(Cell * 3, Cell * 3);
                DisplayingGraphicsPath = new GraphicsPath();
                foreach (var style in new[] { DockStyle.Top, DockStyle.Left, DockStyle.Fill, DockStyle.Right, DockStyle.Bottom })
                    DisplayingGraphicsPath.AddRectangle(CellBounds(style));
                Region = new Region(DisplayingGraphicsPath);
            }

            static Rectangle CellBounds(DockStyle style)
            {
                switch (style)
                {
                    case DockStyle.Top: return new Rectangle(Cell, 0, Cell, Cell);
                    case DockStyle.Left: return new Rectangle(0, Cell, Cell, Cell);
                    case DockStyle.Right: return new Rectangle(2 * Cell, Cell, Cell, Cell);
                    case DockStyle.Bottom: return new Rectangle(Cell, 2 * Cell, Cell, Cell);
                    default: return new Rectangle(Cell, Cell, Cell, Cell);
                }
            }

            public GraphicsPath DisplayingGraphicsPath { get; }

            public DockStyle Status
            {
                get => status;
                set { status = value; Invalidate(); }
            }

            public DockStyle HitTest(Point pt)
            {
                var point = PointToClient(pt);
                foreach (var style in new[] { DockStyle.Top, DockStyle.Left, DockStyle.Fill, DockStyle.Right, DockStyle.Bottom })
                    if (Visible && CellBounds(style).Contains(point))
                        return style;
                return DockStyle.None;
            }

            /// <summary>
            /// This stub paints the five targets as flat coloured squares with a bar, whereas
            /// DockPanelSuite's VS2015 themes draw the pane indicator from images.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                foreach (var style in new[] { DockStyle.Top, DockStyle.Left, DockStyle.Fill, DockStyle.Right, DockStyle.Bottom })
                    PanelIndicator.Paint(e.Graphics, CellBounds(style), style, style == status, t);
            }
        }

        /// <summary>
        /// The target at an edge of the dock panel while dragging.
        /// </summary>
        class PanelIndicator : Control, DockPanel.IPanelIndicator
        {
            readonly StandInTheme t;
            readonly DockStyle style;
            DockStyle status = DockStyle.None;

            public PanelIndicator(DockStyle style, StandInTheme theme)
            {
                this.style = style;
                t = theme;
                Size = new Size(28, 28);
            }

            public DockStyle Status
            {
                get => status;
                set { status = value; Invalidate(); }
            }

            public DockStyle HitTest(Point pt) => Visible && ClientRectangle.Contains(PointToClient(pt)) ? style : DockStyle.None;

            protected override void OnPaint(PaintEventArgs e) => Paint(e.Graphics, ClientRectangle, style, status == style, t);

            /// <summary>
            /// A square with a bar on the side that the style docks to (all round for Fill).
            /// </summary>
            internal static void Paint(Graphics g, Rectangle cell, DockStyle style, bool hot, StandInTheme t)
            {
                using (var back = new SolidBrush(hot ? t.Active : t.Content))
                using (var bar = new SolidBrush(hot ? t.ActiveText : t.Active))
                using (var border = new Pen(t.Active))
                {
                    g.FillRectangle(back, cell);
                    var inner = Rectangle.Inflate(cell, -6, -6);
                    switch (style)
                    {
                        case DockStyle.Top: inner.Height /= 3; break;
                        case DockStyle.Bottom: inner.Y += inner.Height * 2 / 3; inner.Height /= 3; break;
                        case DockStyle.Left: inner.Width /= 3; break;
                        case DockStyle.Right: inner.X += inner.Width * 2 / 3; inner.Width /= 3; break;
                    }
                    g.FillRectangle(bar, inner);
                    g.DrawRectangle(border, cell.X, cell.Y, cell.Width - 1, cell.Height - 1);
                }
            }
        }
    }
}
