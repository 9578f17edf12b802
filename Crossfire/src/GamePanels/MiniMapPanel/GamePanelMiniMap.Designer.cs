namespace Crossfire.GamePanels.MiniMapPanel
{
    using Crossfire.Properties;
    using Crossfire.Utility.Controls;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    public partial class GamePanelMiniMap : GamePanel
    {
        #region Fields

        private IContainer components;

        private SelectableControl mapControl1;
        private ListBox lbSavedMaps;
        private TheBlackRoom.WinForms.Controls.ExtendedToolStrip tsMiniMap;
        private ToolStripButton tsbClearSavedMaps;
        private ToolStripSeparator toolStripSeparator1;
        private TheBlackRoom.WinForms.Controls.BindableToolStripButton tsbToggleMapList;
        private ToolStripButton tsbRenameMap;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton tsbDeleteMap;
        private ToolStripButton tsbMerge;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private Timer timerUpdateDisplay;

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();

            mapControl1 = new SelectableControl { Dock = DockStyle.Fill };

            lbSavedMaps = new ListBox
            {
                Dock = DockStyle.Left,
                DrawMode = DrawMode.OwnerDrawFixed,
                FormattingEnabled = true,
                ItemHeight = 40
            };

            tsMiniMap = new TheBlackRoom.WinForms.Controls.ExtendedToolStrip();

            tsbToggleMapList = new TheBlackRoom.WinForms.Controls.BindableToolStripButton
            {
                CheckOnClick = true,
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Image = Resources.DetailDataView_16x,
                ImageTransparentColor = System.Drawing.Color.Magenta,
                Name = "tsbToggleMapList",
                Size = new System.Drawing.Size(23, 20),
                Text = "Toggle Map List"
            };

            toolStripSeparator1 = new ToolStripSeparator
            {
                Name = "toolStripSeparator1",
                Size = new System.Drawing.Size(6, 23)
            };

            tsbRenameMap = new ToolStripButton
            {
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Image = Resources.Rename_16x,
                ImageTransparentColor = System.Drawing.Color.Magenta,
                Name = "tsbRenameMap",
                Size = new System.Drawing.Size(23, 20),
                Text = "Rename Selected Map",
            };

            toolStripSeparator2 = new ToolStripSeparator
            {
                Name = "toolStripSeparator2",
                Size = new System.Drawing.Size(6, 23)
            };

            tsbMerge = new ToolStripButton
            {
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Image = Resources.Merge_16x,
                ImageTransparentColor = System.Drawing.Color.Magenta,
                Name = "tsbMerge",
                Size = new System.Drawing.Size(23, 20),
                Text = "Merge Map (SLOW)"
            };

            toolStripSeparator3 = new ToolStripSeparator
            {
                Name = "toolStripSeparator3",
                Size = new System.Drawing.Size(6, 23)
            };

            tsbDeleteMap = new ToolStripButton
            {
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Image = Resources.Cancel_16x,
                ImageTransparentColor = System.Drawing.Color.Magenta,
                Name = "tsbDeleteMap",
                Size = new System.Drawing.Size(23, 20),
                Text = "Delete Selected Map"
            };

            toolStripSeparator4 = new ToolStripSeparator
            {
                Name = "toolStripSeparator4",
                Size = new System.Drawing.Size(6, 23)
            };

            tsbClearSavedMaps = new ToolStripButton
            {
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Image = Resources.DeleteAllRows_16x,
                ImageTransparentColor = System.Drawing.Color.Magenta,
                Name = "tsbClearSavedMaps",
                Size = new System.Drawing.Size(23, 20),
                Text = "Clear All Saved Maps"
            };

            timerUpdateDisplay = new Timer(components) { Enabled = true, Interval = 250, };

            gwContent.SuspendLayout();
            tsMiniMap.SuspendLayout();
            this.SuspendLayout();

            // 
            // gwContent
            // 
            gwContent.Controls.Add(this.mapControl1);
            gwContent.Controls.Add(this.lbSavedMaps);
            gwContent.Controls.Add(this.tsMiniMap);
            gwContent.Size = new System.Drawing.Size(534, 386);

            // 
            // mapControl1
            // 
            this.mapControl1.Location = new System.Drawing.Point(120 + 0, 25 + 0);
            this.mapControl1.Name = "mapControl1";
            this.mapControl1.Text = "mapControl1";
            this.mapControl1.Size = new System.Drawing.Size(414, 361);
            this.mapControl1.TabIndex = 0;
            this.mapControl1.Paint += new System.Windows.Forms.PaintEventHandler(mapControl_Paint);

            //
            // lbSavedMaps
            //
            this.lbSavedMaps.Location = new System.Drawing.Point(0, 25 + 0);
            this.lbSavedMaps.Name = "lbSavedMaps";
            this.lbSavedMaps.Size = new System.Drawing.Size(120, 361);
            this.lbSavedMaps.TabIndex = 1;
            this.lbSavedMaps.DrawItem += new System.Windows.Forms.DrawItemEventHandler(lbSavedMaps_DrawItem);
            this.lbSavedMaps.SelectedIndexChanged += new System.EventHandler(lbMaps_SelectedIndexChanged);

            //
            // tsMiniMap
            //
            this.tsMiniMap.GripStyle = ToolStripGripStyle.Hidden;
            this.tsMiniMap.Items.AddRange(new ToolStripItem[]
            {
                tsbToggleMapList,
                toolStripSeparator1,
                tsbRenameMap,
                toolStripSeparator2,
                tsbMerge,
                toolStripSeparator3,
                tsbDeleteMap,
                toolStripSeparator4,
                tsbClearSavedMaps
            });
            this.tsMiniMap.Location = new System.Drawing.Point(0, 0);
            this.tsMiniMap.Name = "tsMiniMap";
            this.tsMiniMap.Padding = new System.Windows.Forms.Padding(1);
            this.tsMiniMap.Size = new System.Drawing.Size(534, 25);
            this.tsMiniMap.TabIndex = 35;
            this.tsMiniMap.Text = "tsZoom";

            //
            // tsbClearSavedMaps
            //
#pragma warning disable IDE1006 // Naming Styles
            this.tsbClearSavedMaps.Click += new EventHandler(this.tsbClearSavedMaps_Click);
#pragma warning restore IDE1006 // Naming Styles

            //
            // rename map button
            //
#pragma warning disable IDE1006 // Naming Styles
            this.tsbRenameMap.Click += new EventHandler(this.tsbRenameMap_Click);
#pragma warning restore IDE1006 // Naming Styles

            //
            // tsbMerge
            //
#pragma warning disable IDE1006 // Naming Styles
            this.tsbMerge.Click += new EventHandler(this.tsbMerge_Click);
#pragma warning restore IDE1006 // Naming Styles

            //
            // tsbDeleteMap
            //
#pragma warning disable IDE1006 // Naming Styles
            this.tsbDeleteMap.Click += new EventHandler(this.tsbDeleteMap_Click);
#pragma warning restore IDE1006 // Naming Styles

            // 
            // timerUpdateDisplay
            // 
#pragma warning disable IDE1006 // Naming Styles
            timerUpdateDisplay.Tick += new EventHandler(timerUpdateDisplay_Tick);
#pragma warning restore IDE1006 // Naming Styles

            // GamePanelMap
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 411);
            this.HideOnClose = true;
            this.InitialState = InitialStates.Visible;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "GamePanelMiniMap";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Float;
            this.Text = "Mini Map";
#pragma warning disable IDE1006 // Naming Styles
            this.SizeChanged += new System.EventHandler(this.GamePanelMap_SizeChanged);
#pragma warning restore IDE1006 // Naming Styles

            gwContent.ResumeLayout(false);
            gwContent.PerformLayout();
            tsMiniMap.ResumeLayout(false);
            tsMiniMap.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
