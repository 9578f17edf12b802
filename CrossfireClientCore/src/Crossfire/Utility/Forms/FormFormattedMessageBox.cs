namespace Crossfire.Utility.Forms
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A resizable message window whose text can be selected and copied.
    /// </summary>
    public class FormFormattedMessageBox : Form
    {
        private static readonly Size DefaultSize = new Size(575, 350);

        private readonly RichTextBox rtbMessage;

        private FormFormattedMessageBox(Size size, string caption)
        {
            rtbMessage = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, BackColor = SystemColors.Window };
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            btnOK.Click += (s, e) => Close();

            Text = caption;
            Size = size;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = btnOK;
            CancelButton = btnOK;
            Controls.Add(rtbMessage);
            Controls.Add(btnOK);
        }

        /// <summary>
        /// Shows plain text and waits until the window is closed.
        /// </summary>
        public static void Show(IWin32Window owner, string text, string caption)
        {
            using (var form = new FormFormattedMessageBox(DefaultSize, caption))
            {
                form.rtbMessage.Text = text;
                form.ShowDialog(owner);
            }
        }

        /// <summary>
        /// Opens a window with RTF text and returns at once, so the caller keeps running.
        /// </summary>
        public static void ShowRtf(IWin32Window owner, Size size, string rtf, string caption)
        {
            var form = new FormFormattedMessageBox(size, caption);
            form.rtbMessage.Rtf = rtf;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.FormClosed += (s, e) => form.Dispose();
            form.Show(owner);
        }
    }
}
