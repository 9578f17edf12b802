/*
 * Shows a modal dialog that displays a server query as read-only rich text and collects a one-line
 * reply. Query builds the form, sets the length limit and password masking, and runs it with
 * ShowDialog. The Send Reply button accepts only non-blank text by setting DialogResult to OK, and
 * the quit link sets Abort. Query then turns OK into the typed reply, Abort into a disconnect
 * flag, and any result other than OK into null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Common.WinForms;
using Crossfire.Utility;
using Crossfire.Utility.Controls;

namespace Crossfire.Forms
{
	/// <summary>
	/// Dialog asking the user for a reply to a server query.
	/// </summary>
	public class FormQuery : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;

		public FormQuery()
		{
			// 
			// Required for Windows Form Designer support
			//
			InitializeComponent();
         ControlMoveExtensions.EnableMoveFormOnMouseDown(this);
		}

		public string Rtf
		{
         get { return rtbMessage.Rtf; }
			set { rtbMessage.Rtf = value; }
		}

		public string Reply
		{
			get { return txtReply.Text; }
			set { txtReply.Text = value; }
		}
		public int MaxLength
		{
			get { return txtReply.MaxLength; }
			set { txtReply.MaxLength = value; }
		}
		public bool Password
		{
			get { return (txtReply.PasswordChar=='*'); }
			// The getter is true only when PasswordChar is exactly '*'. Setting false stores '\0',
			// which turns masking off.
			set { txtReply.PasswordChar = (value?'*':'\0'); }
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// A blank or whitespace-only reply shows a warning and returns without setting
			// DialogResult, so the dialog stays open for another try.
			if (String.IsNullOrWhiteSpace(txtReply.Text))
			{
				MessageBox.Show(this, "Response requires some data", Program.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			this.DialogResult = DialogResult.OK;
		}

		private void llQuit_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			DialogResult = DialogResult.Abort;
		}

		public static string Query(IWin32Window owner, string query, int maxlength, bool password, out bool disconnect)
		{
			// The object initializer applies MaxLength and Password before the dialog is shown.
			// The using block disposes the form only after Reply has been read.
			using (var form = new FormQuery { MaxLength = maxlength, Password = password })
			{
				form.Rtf = TextFormat.FormatToRtf(query, Color.Black, form.Font.Name);
				var res = form.ShowDialog(owner);
				// This is true only when the quit link closed the dialog. The OK path and other
				// results leave it false.
				disconnect = (res == System.Windows.Forms.DialogResult.Abort);
				if (res == System.Windows.Forms.DialogResult.OK) return form.Reply;
				return null;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtReply = new System.Windows.Forms.TextBox();
			this.rtbMessage = new System.Windows.Forms.RichTextBox();
			this.btnOK = new DescriptionButton();
			this.llQuit = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// txtReply
			// 
			this.txtReply.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtReply.Location = new System.Drawing.Point(12, 195);
			this.txtReply.Name = "txtReply";
			this.txtReply.Size = new System.Drawing.Size(336, 20);
			this.txtReply.TabIndex = 0;
			// 
			// rtbMessage
			// 
			this.rtbMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.rtbMessage.BackColor = Color.White;
			this.rtbMessage.BorderStyle = BorderStyle.None;
			this.rtbMessage.Location = new System.Drawing.Point(12, 12);
			this.rtbMessage.Name = "rtbMessage";
			this.rtbMessage.ReadOnly = true;
			this.rtbMessage.Size = new System.Drawing.Size(336, 177);
			this.rtbMessage.TabIndex = 2;
			this.rtbMessage.TabStop = false;
			this.rtbMessage.Text = "";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.BackColor = Color.FromArgb(238,235,235);
			this.btnOK.Description = "Sends the reply text to the server";
			this.btnOK.DescriptionFont = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnOK.DescriptionTextColour = Color.DimGray;
			this.btnOK.Font = new System.Drawing.Font("Calibri", 15.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnOK.Location = new System.Drawing.Point(204, 221);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(144, 64);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "Send Reply";
			this.btnOK.TextAlign = ContentAlignment.TopLeft;
			this.btnOK.UseVisualStyleBackColor = false;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// llQuit
			// 
			this.llQuit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.llQuit.AutoSize = true;
			this.llQuit.LinkBehavior = LinkBehavior.HoverUnderline;
			this.llQuit.Location = new System.Drawing.Point(9, 272);
			this.llQuit.Name = "llQuit";
			this.llQuit.Size = new System.Drawing.Size(147, 13);
			this.llQuit.TabIndex = 5;
			this.llQuit.TabStop = true;
			this.llQuit.Text = "Disconnect and Quit Crossfire";
			this.llQuit.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llQuit_LinkClicked);
			// 
			// FormQuery
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = Color.White;
			this.ClientSize = new System.Drawing.Size(360, 297);
			this.ControlBox = false;
			this.Controls.Add(this.llQuit);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.rtbMessage);
			this.Controls.Add(this.txtReply);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "FormQuery";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private Crossfire.Utility.Controls.DescriptionButton btnOK;
		private System.Windows.Forms.TextBox txtReply;
      private System.Windows.Forms.RichTextBox rtbMessage;
      private System.Windows.Forms.LinkLabel llQuit;
	}
}
