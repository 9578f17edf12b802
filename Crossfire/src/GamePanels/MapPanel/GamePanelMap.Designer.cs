namespace Crossfire.GamePanels.MapPanel
{
    using Crossfire.Properties;
    using Crossfire.Utility.Controls;
    using System;
    using System.Windows.Forms;

    public partial class GamePanelMap : GamePanel
    {
        #region Fields

        private SelectableControl mapControl;
        private TheBlackRoom.WinForms.Controls.ExtendedToolStrip tsZoom;
        private ToolStripButton tsbZoomIn;
        private ToolStripButton tsbZoomOut;
        private ToolStripButton tsbZoomOriginalSize;
        private ToolStripButton tsbZoomToFit;

        #endregion

        private void InitializeComponent()
        {
            mapControl = new SelectableControl { Dock = DockStyle.Fill };

            tsZoom = new TheBlackRoom.WinForms.Controls.ExtendedToolStrip();

            tsbZoomIn = new ToolStripButton
            {
                Image = Resources.ZoomIn_16x,
                ImageTransparentColor = System.Drawing.Color.Magenta,
                Name = "tsbZoomIn",
                Text = "Zoom In"
            };

            tsbZoomOut = new ToolStripButton
            {
                Image = Resources.ZoomOut_16x,
                ImageTransparentColor = System.Drawing.Color.Magenta,
                Name = "tsbZoomOut",
                Text = "Zoom Out"
            };

            tsbZoomOriginalSize = new ToolStripButton
            {
                Image = Resources.ZoomOriginalSize,
                ImageTransparentColor = System.Drawing.Color.Magenta,
                Name = "tsbZoomOriginalSize",
                Text = "Original Size"
            };

            tsbZoomToFit = new ToolStripButton
            {
                Image = Resources.ZoomToFit,
                ImageTransparentColor = System.Drawing.Color.Magenta,
                Name = "tsbZoomToFit",
                Text = "Fit To Window"
            };

            gwContent.SuspendLayout();
            tsZoom.SuspendLayout();
            this.SuspendLayout();

            // 
            // gwContent
            // 
            gwContent.Controls.Add(this.mapControl);
            gwContent.Size = new System.Drawing.Size(534, 386);

            // 
            // mapControl
            // 
            this.mapControl.Name = "mapControl";
            this.mapControl.TabIndex = 0;
            this.mapControl.BackColor = System.Drawing.Color.Black;
            this.mapControl.Paint += new PaintEventHandler(mapControl_Paint);
            this.mapControl.MouseWheel += new MouseEventHandler(mapControl_MouseWheel);

            //
            // tsZoom
            //
            this.tsZoom.GripStyle = ToolStripGripStyle.Hidden;
            this.tsZoom.Items.AddRange(new ToolStripItem[]
            {
                tsbZoomIn,
                tsbZoomOut,
                tsbZoomOriginalSize,
                tsbZoomToFit
            });
            this.tsZoom.Name = "tsZoom";
            this.tsZoom.Padding = new Padding(1);
            this.tsZoom.Text = "tsZoom";

#pragma warning disable IDE1006 // Naming Styles
            this.tsbZoomIn.Click += new EventHandler(this.tsbZoomIn_Click);
            this.tsbZoomOut.Click += new EventHandler(this.tsbZoomOut_Click);
            this.tsbZoomOriginalSize.Click += new EventHandler(this.tsbZoomOriginalSize_Click);
            this.tsbZoomToFit.Click += new EventHandler(this.tsbZoomToFit_Click);
#pragma warning restore IDE1006 // Naming Styles

            // GamePanelMap
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 411);
            this.HideOnClose = true;
            this.InitialState = InitialStates.Visible;
            this.Name = "GamePanelMap";
            this.DockAreas |= WeifenLuo.WinFormsUI.Docking.DockAreas.Document;
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Document;
            this.Text = "Map";

            gwContent.ResumeLayout(false);
            gwContent.PerformLayout();
            tsZoom.ResumeLayout(false);
            tsZoom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
