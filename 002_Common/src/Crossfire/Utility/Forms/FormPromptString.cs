namespace Crossfire.Utility.Forms
{
    using System.Windows.Forms;

    /// <summary>
    /// A small dialog that asks for one line of text.
    /// </summary>
    public class FormPromptString : Form
    {
        private readonly TextBox tbValue = new TextBox() { Dock = DockStyle.Top };

        private FormPromptString(string prompt, string value)
        {
            var btnOK = new Button() { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var btnCancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel() { Dock = DockStyle.Bottom, Height = btnOK.Height };
            buttons.Controls.Add(btnOK);
            buttons.Controls.Add(btnCancel);

            Text = prompt;
            tbValue.Text = value;
            ClientSize = new System.Drawing.Size(300, tbValue.Height + buttons.Height);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.Add(tbValue);
            Controls.Add(buttons);
        }

        /// <summary>
        /// Returns the text entered, or null when cancelled.
        /// </summary>
        public static string PromptString(IWin32Window owner, string prompt, string value = "")
        {
            using (var form = new FormPromptString(prompt, value))
            {
                return form.ShowDialog(owner) == DialogResult.OK ? form.tbValue.Text : null;
            }
        }
    }
}
