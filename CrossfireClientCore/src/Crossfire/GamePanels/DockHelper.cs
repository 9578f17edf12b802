using WeifenLuo.WinFormsUI.Docking;

namespace Crossfire.GamePanels
{
    /// <summary>
    /// DockPanelSuite's DockHelper with the set and clear forms of its auto-hide toggle. It hides
    /// that class by name in this namespace, so its members used here are passed on.
    /// </summary>
    public static class DockHelper
    {
        /// <summary>
        /// The auto-hide state of a docked state; other states are returned as they are.
        /// </summary>
        public static DockState SetAutoHideState(DockState dockState)
        {
            return IsDockStateAutoHide(dockState) ? dockState : ToggleAutoHideState(dockState);
        }

        /// <summary>
        /// The docked state of an auto-hide state; other states are returned as they are.
        /// </summary>
        public static DockState ClearAutoHideState(DockState dockState)
        {
            return IsDockStateAutoHide(dockState) ? ToggleAutoHideState(dockState) : dockState;
        }

        public static DockState ToggleAutoHideState(DockState dockState)
        {
            return WeifenLuo.WinFormsUI.Docking.DockHelper.ToggleAutoHideState(dockState);
        }

        public static bool IsDockStateAutoHide(DockState dockState)
        {
            return WeifenLuo.WinFormsUI.Docking.DockHelper.IsDockStateAutoHide(dockState);
        }
    }
}
