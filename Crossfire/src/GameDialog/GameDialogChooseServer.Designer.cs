namespace Crossfire.GameDialog
{
    partial class GameDialogChooseServer
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GameDialogChooseServer));
            this.txtHost = new System.Windows.Forms.TextBox();
            this.llQuit = new System.Windows.Forms.LinkLabel();
            this.lblSubtitle2 = new System.Windows.Forms.Label();
            this.lblSubtitle1 = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lbRecentServers = new Common.WinForms.HottrackListBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnConnect = new Crossfire.Utility.Controls.DescriptionButton();
            this.llNoServer = new System.Windows.Forms.LinkLabel();
            this.llMetaServer = new System.Windows.Forms.LinkLabel();
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.lbMetaServers = new Common.WinForms.HottrackListBox();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // txtHost
            // 
            this.txtHost.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtHost.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHost.Location = new System.Drawing.Point(507, 413);
            this.txtHost.Name = "txtHost";
            this.txtHost.Size = new System.Drawing.Size(139, 22);
            this.txtHost.TabIndex = 7;
            this.txtHost.Text = "127.0.0.1";
            this.txtHost.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtManualHost_KeyDown);
            // 
            // llQuit
            // 
            this.llQuit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.llQuit.AutoSize = true;
            this.llQuit.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.llQuit.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.llQuit.Location = new System.Drawing.Point(527, 465);
            this.llQuit.Name = "llQuit";
            this.llQuit.Size = new System.Drawing.Size(122, 24);
            this.llQuit.TabIndex = 9;
            this.llQuit.TabStop = true;
            this.llQuit.Text = "Quit Crossfire";
            this.llQuit.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llQuit_LinkClicked);
            // 
            // lblSubtitle2
            // 
            this.lblSubtitle2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSubtitle2.AutoSize = true;
            this.lblSubtitle2.Font = new System.Drawing.Font("Calibri", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSubtitle2.Location = new System.Drawing.Point(339, 71);
            this.lblSubtitle2.Name = "lblSubtitle2";
            this.lblSubtitle2.Size = new System.Drawing.Size(210, 26);
            this.lblSubtitle2.TabIndex = 4;
            this.lblSubtitle2.Text = "Recent && Saved Servers";
            // 
            // lblSubtitle1
            // 
            this.lblSubtitle1.AutoSize = true;
            this.lblSubtitle1.Font = new System.Drawing.Font("Calibri", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSubtitle1.Location = new System.Drawing.Point(12, 71);
            this.lblSubtitle1.Name = "lblSubtitle1";
            this.lblSubtitle1.Size = new System.Drawing.Size(130, 26);
            this.lblSubtitle1.TabIndex = 1;
            this.lblSubtitle1.Text = "Public Servers";
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Calibri", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(447, 18);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(202, 36);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Server Selection";
            // 
            // lbRecentServers
            // 
            this.lbRecentServers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbRecentServers.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbRecentServers.ContextMenuStrip = this.contextMenuStrip1;
            this.lbRecentServers.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbRecentServers.FormattingEnabled = true;
            this.lbRecentServers.ItemHeight = 60;
            this.lbRecentServers.Location = new System.Drawing.Point(344, 107);
            this.lbRecentServers.Name = "lbRecentServers";
            this.lbRecentServers.Size = new System.Drawing.Size(302, 300);
            this.lbRecentServers.TabIndex = 5;
            this.lbRecentServers.HottrackIndexChanged += new System.EventHandler(this.lbRecentServers_HottrackIndexChanged);
            this.lbRecentServers.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lbRecentServers_MouseClick);
            this.lbRecentServers.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbRecentServers_DrawItem);
            this.lbRecentServers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbRecentServers_KeyDown);
            this.lbRecentServers.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbRecentServers_MouseDown);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.renameToolStripMenuItem,
            this.toolStripMenuItem1,
            this.removeToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(118, 54);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Image = global::Crossfire.Properties.Resources.Edit_16x;
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            this.renameToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
            this.renameToolStripMenuItem.Text = "Re&name";
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(114, 6);
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Image = global::Crossfire.Properties.Resources.Cancel_16x;
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
            this.removeToolStripMenuItem.Text = "&Remove";
            this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // btnConnect
            // 
            this.btnConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnConnect.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.btnConnect.Description = "Connect to a private server using host:port";
            this.btnConnect.DescriptionFont = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConnect.DescriptionTextColour = System.Drawing.Color.DimGray;
            this.btnConnect.Font = new System.Drawing.Font("Calibri", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConnect.Location = new System.Drawing.Point(344, 413);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(154, 76);
            this.btnConnect.TabIndex = 6;
            this.btnConnect.Text = "Private Server";
            this.btnConnect.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnConnect.UseVisualStyleBackColor = false;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // llNoServer
            // 
            this.llNoServer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.llNoServer.AutoSize = true;
            this.llNoServer.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.llNoServer.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.llNoServer.Location = new System.Drawing.Point(14, 473);
            this.llNoServer.Name = "llNoServer";
            this.llNoServer.Size = new System.Drawing.Size(225, 16);
            this.llNoServer.TabIndex = 8;
            this.llNoServer.TabStop = true;
            this.llNoServer.Text = "Continue without connecting to server";
            this.llNoServer.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llNoServer_LinkClicked);
            // 
            // llMetaServer
            // 
            this.llMetaServer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.llMetaServer.AutoSize = true;
            this.llMetaServer.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.llMetaServer.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.llMetaServer.Location = new System.Drawing.Point(148, 73);
            this.llMetaServer.Name = "llMetaServer";
            this.llMetaServer.Size = new System.Drawing.Size(153, 23);
            this.llMetaServer.TabIndex = 3;
            this.llMetaServer.TabStop = true;
            this.llMetaServer.Text = "Refresh Server List";
            this.llMetaServer.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llMetaServer_LinkClicked);
            // 
            // pbLogo
            // 
            this.pbLogo.Image = global::Crossfire.Properties.Resources.crossfirebanner;
            this.pbLogo.Location = new System.Drawing.Point(12, 0);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(426, 74);
            this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbLogo.TabIndex = 40;
            this.pbLogo.TabStop = false;
            // 
            // lbMetaServers
            // 
            this.lbMetaServers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbMetaServers.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbMetaServers.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbMetaServers.FormattingEnabled = true;
            this.lbMetaServers.ItemHeight = 60;
            this.lbMetaServers.Location = new System.Drawing.Point(12, 107);
            this.lbMetaServers.Name = "lbMetaServers";
            this.lbMetaServers.Size = new System.Drawing.Size(326, 360);
            this.lbMetaServers.TabIndex = 2;
            this.lbMetaServers.HottrackIndexChanged += new System.EventHandler(this.lbMetaServers_HottrackIndexChanged);
            this.lbMetaServers.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lbMetaServers_MouseClick);
            this.lbMetaServers.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbMetaServers_DrawItem);
            this.lbMetaServers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbMetaServers_KeyDown);
            this.lbMetaServers.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbMetaServers_MouseDown);
            // 
            // GameDialogChooseServer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(658, 498);
            this.Controls.Add(this.lbMetaServers);
            this.Controls.Add(this.pbLogo);
            this.Controls.Add(this.llMetaServer);
            this.Controls.Add(this.llNoServer);
            this.Controls.Add(this.lbRecentServers);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.txtHost);
            this.Controls.Add(this.lblSubtitle2);
            this.Controls.Add(this.lblSubtitle1);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.llQuit);
            this.EscapeKeyDialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "GameDialogChooseServer";
            this.Load += new System.EventHandler(this.FormChooseServer_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtHost;
        private System.Windows.Forms.LinkLabel llQuit;
        private System.Windows.Forms.Label lblSubtitle2;
        private System.Windows.Forms.Label lblSubtitle1;
        private System.Windows.Forms.Label lblTitle;
        private Crossfire.Utility.Controls.DescriptionButton btnConnect;
        private Common.WinForms.HottrackListBox lbRecentServers;
        private System.Windows.Forms.LinkLabel llNoServer;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
        private System.Windows.Forms.LinkLabel llMetaServer;
        private System.Windows.Forms.PictureBox pbLogo;
        private Common.WinForms.HottrackListBox lbMetaServers;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
    }
}
