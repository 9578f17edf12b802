/*
 * Gives the radio menu item WinForms data binding by implementing IBindableComponent. The binding
 * collection and the binding context are each created on first read.
 */
using System.Windows.Forms;

namespace Common.WinForms
{
    public class ToolStripBindableRadioMenuItem : ToolStripRadioMenuItem, IBindableComponent
    {
        public ControlBindingsCollection DataBindings
        {
            get
            {
                if (this.dataBindings == null)
                {
                    this.dataBindings = new ControlBindingsCollection(this);
                }

                return this.dataBindings;
            }
        }

        public BindingContext BindingContext
        {
            get
            {
                if (this.bindingContext == null)
                {
                    // A newly made context is not the form's, so bindings here keep their own
                    // positions rather than following the form's.
                    this.bindingContext = new BindingContext();
                }

                return this.bindingContext;
            }
            set
            {
                this.bindingContext = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first. Bindings are cleared only when disposing is true, yet both
            // fields are nulled on every call, so a later DataBindings read starts an empty
            // collection.
            base.Dispose(disposing);

            if (disposing && (this.dataBindings != null))
            {
                this.dataBindings.Clear();
            }

            this.dataBindings = null;
            this.bindingContext = null;
        }

        private ControlBindingsCollection dataBindings;
        private BindingContext bindingContext;
    }
}
