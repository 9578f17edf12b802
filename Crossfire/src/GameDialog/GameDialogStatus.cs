/*
 * Shows a title, subtitle and description in a status dialog, and returns Cancel as its dialog
 * result when the cancel link is clicked. The window can be dragged by its title or subtitle
 * label. Callers set SubTitle and Description, which read and write the label text directly.
 */
using System.Windows.Forms;
using Common.WinForms;

namespace Crossfire.GameDialog
{
	public class GameDialogStatus : GameDialogBase
	{
		public GameDialogStatus()
			{
			InitializeComponent();

			// Both header labels act as drag handles, so the dialog can be moved by clicking and
			// dragging either one.
			lblTitle.EnableMoveFormOnMouseDown();
			lblSubtitle1.EnableMoveFormOnMouseDown();
			}

		#region [Properties]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string SubTitle
			{
			get { return lblSubtitle1.Text; }
			set { lblSubtitle1.Text = value; }
			}

		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string Description
			{
			get { return lblDescription.Text; }
			set { lblDescription.Text = value; }
			}
		#endregion

		private void llCancelConnection_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
			{
			// Setting DialogResult on a form shown with ShowDialog closes it, and ShowDialog then
			// returns Cancel.
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			}

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblSubtitle1;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.LinkLabel llCancelConnection;
		private System.Windows.Forms.Label lblDescription;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GameDialogStatus));
			this.lblSubtitle1 = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.llCancelConnection = new System.Windows.Forms.LinkLabel();
			this.lblDescription = new System.Windows.Forms.Label();
			this.SuspendLayout();

			this.lblSubtitle1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lblSubtitle1.Font = new System.Drawing.Font("Calibri", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSubtitle1.Location = new System.Drawing.Point(7, 56);
			this.lblSubtitle1.Name = "lblSubtitle1";
			this.lblSubtitle1.Size = new System.Drawing.Size(357, 36);
			this.lblSubtitle1.TabIndex = 37;
			this.lblSubtitle1.Text = "Host:Port";

			this.lblTitle.AutoSize = true;
			this.lblTitle.Font = new System.Drawing.Font("Calibri", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTitle.Location = new System.Drawing.Point(6, 9);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(167, 36);
			this.lblTitle.TabIndex = 36;
			this.lblTitle.Text = "Connecting...";

			this.llCancelConnection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.llCancelConnection.AutoSize = true;
			this.llCancelConnection.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.llCancelConnection.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.llCancelConnection.Location = new System.Drawing.Point(12, 171);
			this.llCancelConnection.Name = "llCancelConnection";
			this.llCancelConnection.Size = new System.Drawing.Size(119, 16);
			this.llCancelConnection.TabIndex = 4;
			this.llCancelConnection.TabStop = true;
			this.llCancelConnection.Text = "Cancel Connection";
			this.llCancelConnection.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llCancelConnection_LinkClicked);

			this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lblDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblDescription.Location = new System.Drawing.Point(9, 102);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(355, 62);
			this.lblDescription.TabIndex = 38;
			this.lblDescription.Text = "Description";

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(376, 196);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.llCancelConnection);
			this.Controls.Add(this.lblSubtitle1);
			this.Controls.Add(this.lblTitle);
			this.EscapeKeyDialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "GameDialogStatus";
			this.ResumeLayout(false);
			this.PerformLayout();
			}
		}
	}
