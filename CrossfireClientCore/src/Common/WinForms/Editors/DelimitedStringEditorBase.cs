/*
 * Edits a delimited string property in a modal dialog that shows each part on its own line of a
 * text box. The derived class only supplies the delimiter. EditValue splits the value into lines,
 * shows the form through the designer's editor service, and joins the lines back on OK.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Common.WinForms.Editors
{
    public abstract class DelimitedStringEditorBase : UITypeEditor
    {
        abstract protected char Delimiter { get; }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Unless the provider gives us an IWindowsFormsEditorService, we don't want to do anything.
            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (edSvc != null)
            {
                string text = value as string;
                // A non-string value gives null lines and so an empty box. Example with ',': "a,b"
                // shows two lines, and OK returns "a,b" again; a trailing blank line adds a
                // trailing comma.
                using (TextBox txt = new TextBox() { Multiline = true, Lines = text?.Split(Delimiter), Dock = DockStyle.Fill })
                using (Button ok = new Button() { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK })
                using (Button cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel })
                using (Form f = new Form()
                {
                    Text = "String Editor",
                    CancelButton = cancel,
                    StartPosition = FormStartPosition.CenterParent,
                    FormBorderStyle = FormBorderStyle.SizableToolWindow
                })
                {
                    f.Controls.Add(txt);
                    f.Controls.Add(ok);
                    // The cancel button is not docked. Because it is set as CancelButton, Escape
                    // also closes the dialog with Cancel.
                    f.Controls.Add(cancel);
                    f.PerformLayout();
                    // Any result other than OK, including Cancel, returns the incoming value
                    // unchanged.
                    if (edSvc.ShowDialog(f) == DialogResult.OK)
                    {
                        value = string.Join(Delimiter.ToString(), txt.Lines);
                    }
                }
            }

            return value;
        }
    }
}
