/*
 * A small fixed dialog with a prompt label, a text box preset to a default value, and OK and
 * Cancel buttons. It is shown modally through the static PromptString, which returns the text or
 * null. Enter presses OK and Escape presses Cancel.
 */
namespace Crossfire.Utility.Forms
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Asks the user for one line of text.
    /// </summary>
    public class FormPromptString : Form
    {
        private readonly TextBox tbValue;

        /// <summary>
        /// Private, so PromptString is the only way in, and it disposes the form after reading it.
        /// </summary>
        private FormPromptString(string prompt, string defaultValue)
        {
            var lblPrompt = new Label { Text = prompt, AutoSize = true, Location = new Point(12, 12) };
            // The layout is fixed on a 344 by 103 client area; the 320-wide text box at x 12
            // leaves 12 pixels on each side.
            tbValue = new TextBox { Text = defaultValue, Location = new Point(12, 36), Width = 320 };
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(176, 68) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(257, 68) };

            Text = prompt;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(344, 103);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lblPrompt, tbValue, btnOK, btnCancel });
        }

        /// <summary>
        /// Returns the text entered, or null when the user cancels.
        /// </summary>
        public static string PromptString(IWin32Window owner, string prompt, string defaultValue = "")
        {
            using (var form = new FormPromptString(prompt, defaultValue))
            {
                // Reads the text before the using block disposes the form. Closing with the
                // window's close box also returns null, because the result is then Cancel.
                return form.ShowDialog(owner) == DialogResult.OK ? form.tbValue.Text : null;
            }
        }
    }
}
