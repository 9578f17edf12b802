// Replacement for the author's helper library (TheBlackRoom.*): called members only.
using System.ComponentModel;
using System.Windows.Forms;

namespace TheBlackRoom.WinForms.Controls
{
    public class ExtendedToolStrip : ToolStrip
    {
    }

    public class ExtendedTreeView : TreeView
    {
    }

    /// <summary>
    /// Menu item whose properties can be bound to data, e.g. Checked to a setting.
    /// </summary>
    public class BindableToolStripMenuItem : ToolStripMenuItem, IBindableComponent
    {
        ControlBindingsCollection _dataBindings;
        BindingContext _bindingContext;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ControlBindingsCollection DataBindings => _dataBindings ?? (_dataBindings = new ControlBindingsCollection(this));

        [Browsable(false)]
        public BindingContext BindingContext
        {
            get => _bindingContext ?? (_bindingContext = new BindingContext());
            set => _bindingContext = value;
        }
    }

    /// <summary>
    /// Tool strip button whose properties can be bound to data, e.g. Checked to a setting.
    /// </summary>
    public class BindableToolStripButton : ToolStripButton, IBindableComponent
    {
        ControlBindingsCollection _dataBindings;
        BindingContext _bindingContext;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ControlBindingsCollection DataBindings => _dataBindings ?? (_dataBindings = new ControlBindingsCollection(this));

        [Browsable(false)]
        public BindingContext BindingContext
        {
            get => _bindingContext ?? (_bindingContext = new BindingContext());
            set => _bindingContext = value;
        }
    }
}
