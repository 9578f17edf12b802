/*
 * A form shown modelessly that behaves like a dialog. ShowDialog stores a callback and calls Show.
 * Setting DialogResult to anything but None closes the form, and OnClosed hands the final result
 * to the callback once. Escape maps to the cancel button or to EscapeKeyDialogResult, and the
 * blocking ShowDialog overloads are shut off.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TheBlackRoom.WinForms.Extensions;

namespace Common.WinForms
{
    public class ModalForm : Form
    {
        /// <summary>
        /// This property hides the base one with new rather than overriding it. Code that sets
        /// DialogResult through a Form reference uses the base setter and does not close the form.
        /// </summary>
        public new DialogResult DialogResult
        {
            get
            {
                return base.DialogResult;
            }
            set
            {
                base.DialogResult = value;

                if (value != DialogResult.None)
                {
                    this.UIThread(() => this.Close());
                }
            }
        }

        [Description("DialogResult to return when the Escape Key has been pressed and the CancelButton property is not set")]
        public DialogResult EscapeKeyDialogResult { get; set; }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (ModifierKeys == Keys.None && keyData == Keys.Escape)
            {
                if (CancelButton != null)
                {
                    CancelButton.PerformClick();
                    if (CancelButton.DialogResult != DialogResult.None)
                    {
                        // A Button's click sets the result through the base Form property, which
                        // does not close a form shown with Show. The result is therefore assigned
                        // again here, through this class's setter, to close the form.
                        DialogResult = CancelButton.DialogResult;
                    }
                    return true;
                }
                else if (EscapeKeyDialogResult != DialogResult.None)
                {
                    DialogResult = EscapeKeyDialogResult;
                    return true;
                }
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The framework applies CenterParent only to modal dialogs, so it is done here for the
            // Show path.
            if ((Owner != null) && (StartPosition == FormStartPosition.CenterParent))
            {
                CenterToParent();
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            if (_DialogResultAction == null)
            {
                return;
            }

            var action = _DialogResultAction;

            // The callback field is cleared before the call so the callback runs once. A
            // ShowDialog made from inside the callback then keeps its new callback.
            _DialogResultAction = null;

            action(this.DialogResult);
        }

        private Action<DialogResult> _DialogResultAction;

        public void ShowDialog(IWin32Window Owner, Action<DialogResult> DialogResultAction)
        {
            _DialogResultAction = DialogResultAction;

            base.Show(Owner);
        }

        [Obsolete("Use ShowDialog(IWin32Window Owner, Action<DialogResult> DialogResultAction)", true)]
        public new void ShowDialog()
        {
            throw new NotSupportedException("Use ShowDialog(IWin32Window Owner, Action<DialogResult> DialogResultAction)");
        }

        [Obsolete("Use ShowDialog(IWin32Window Owner, Action<DialogResult> DialogResultAction)", true)]
        public new void ShowDialog(IWin32Window Owner)
        {
            throw new NotSupportedException("Use ShowDialog(IWin32Window Owner, Action<DialogResult> DialogResultAction)");
        }
    }
}
