namespace Crossfire.Utility
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Brackets a batch of changes to a control. The control's own begin action runs only when a
    /// change is notified inside the batch and the control is enabled for it; the end action then
    /// runs when the outermost batch ends.
    /// </summary>
    public class SmartControlUpdater<T> where T : Control
    {
        private readonly T _control;
        private readonly Action<T> _beginUpdate;
        private readonly Action<T> _endUpdate;
        private readonly Func<T, bool> _enabled;
        private readonly object _lock = new object();
        private int _depth;
        private bool _controlUpdating;

        public SmartControlUpdater(T control, Action<T> beginUpdate, Action<T> endUpdate, Func<T, bool> enabled)
        {
            _control = control;
            _beginUpdate = beginUpdate;
            _endUpdate = endUpdate;
            _enabled = enabled;
        }

        /// <summary>
        /// True while a batch is open.
        /// </summary>
        public bool Updating
        {
            get { lock (_lock) return _depth > 0; }
        }

        /// <summary>
        /// Opens a batch; returns true when it is the outermost one.
        /// </summary>
        public bool BeginUpdate()
        {
            lock (_lock)
                return ++_depth == 1;
        }

        /// <summary>
        /// Closes a batch; returns true when the control's end action ran.
        /// </summary>
        public bool EndUpdate()
        {
            lock (_lock)
            {
                if (_depth == 0 || --_depth > 0 || !_controlUpdating)
                    return false;

                _controlUpdating = false;
            }

            // Run outside the lock: the action may wait for the UI thread.
            _endUpdate(_control);
            return true;
        }

        /// <summary>
        /// Called before a change to the control: inside a batch, starts the control's update once.
        /// </summary>
        public void NotifyUpdate()
        {
            lock (_lock)
            {
                if (_depth == 0 || _controlUpdating || !_enabled(_control))
                    return;

                _controlUpdating = true;
            }

            _beginUpdate(_control);
        }
    }
}
