using System;

namespace Crossfire.GamePanels
{
    /// <summary>
    /// EventArgs for GameInstanceChanged, SettingsManagerChanged and PlayerSettingsManagerChanged
    /// </summary>
    /// <typeparam name="T">Type of Object being changed</typeparam>
    public class InstanceChangedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// The object being changed/added/removed
        /// </summary>
        public T Instance { get; private set; }
        /// <summary>
        /// The change that is happening to the object
        /// </summary>
        public ChangeTypes Type { get; private set; }

        /// <summary>
        /// Creates a new InstanceChangedEventsArgs
        /// </summary>
        public InstanceChangedEventArgs(T Instance, ChangeTypes Type)
        {
            // Instance may be null when T is a reference type; this class does not check it.
            this.Instance = Instance;
            this.Type = Type;
        }
    }
}
