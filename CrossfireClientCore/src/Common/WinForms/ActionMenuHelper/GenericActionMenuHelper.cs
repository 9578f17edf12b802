/*
 * Adapts the action menu to any control by leaving the selection to the caller. The two selection
 * properties raise GetIsItemSelected and GetSelectedItem, and the subscribed handler fills in the
 * answer. The constructor hooks the control's mouse down and double click events, which store
 * their event arguments and then run the shortcut, so handlers can hit-test the stored
 * MouseEventArgs. No key handler is hooked here.
 */
using System;
using System.Windows.Forms;

namespace Common.WinForms.ActionMenuHelper
{
    public class GenericActionMenuHelper<T, U> : ActionMenuHelper<U> where T : Control where U : class
    {
        private T _control;
        /// <summary>
        /// The last mouse event seen. It is null until the first mouse press, and it is passed to
        /// both selection events.
        /// </summary>
        private MouseEventArgs _MouseEventArgs;

        public GenericActionMenuHelper(T control)
        {
            _control = control ?? throw new ArgumentNullException(nameof(control));
            control.MouseDown += Control_MouseDown;
            control.MouseDoubleClick += Control_MouseDoubleClick;
        }

        /// <summary>
        /// With no subscriber, the answer stays false, so the menu never opens and no action runs.
        /// </summary>
        protected override bool IsItemSelected
        {
            get
            {
                var args = new IsItemSelectedEventArgs()
                {
                    Control = _control,
                    MouseEventArgs = _MouseEventArgs
                };
                GetIsItemSelected?.Invoke(this, args);
                return args.IsItemSelected;
            }
        }

        public event EventHandler<IsItemSelectedEventArgs> GetIsItemSelected;

        protected override U SelectedItem
        {
            get
            {
                var args = new SelectedItemEventArgs()
                {
                    Control = _control,
                    MouseEventArgs = _MouseEventArgs
                };
                GetSelectedItem?.Invoke(this, args);
                // Null when no handler sets it.
                return args.SelectedItem;
            }
        }

        public event EventHandler<SelectedItemEventArgs> GetSelectedItem;

        private void Control_MouseDown(object sender, MouseEventArgs e)
        {
            // Stored before PerformAction so the selection events raised during that call see this
            // press.
            _MouseEventArgs = e;
            PerformAction(BuildShortcut(e, false));
        }

        private void Control_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            _MouseEventArgs = e;
            PerformAction(BuildShortcut(e, true));
        }

        public class IsItemSelectedEventArgs : EventArgs
        {
            public T Control { get; set; }
            public MouseEventArgs MouseEventArgs { get; set; }
            public bool IsItemSelected { get; set; }
        }

        public class SelectedItemEventArgs : EventArgs
        {
            public T Control { get; set; }
            public MouseEventArgs MouseEventArgs { get; set; }
            public U SelectedItem { get; set; }
        }
    }
}
