/*
 * Restores each tool strip's first-seen GripMargin before applying a dock panel theme, so repeated
 * theming starts from the original margin.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace CrossfireClientCore.Utility
{
    public static class DockPanelThemeBaseExtensions
    {
        private static Dictionary<ToolStrip, Padding> GripMargins = new Dictionary<ToolStrip, Padding>();

        public static void ApplyToEx(this ThemeBase themeBase, ToolStrip toolStrip)
        {
            // A strip seen before gets its recorded margin back. A new strip has its current
            // margin recorded.
            if (GripMargins.TryGetValue(toolStrip, out var capturedGripMargin))
            {
                toolStrip.GripMargin = capturedGripMargin;
            }
            else
            {
                GripMargins[toolStrip] = toolStrip.GripMargin;
            }

            // A null theme still records or restores the margin.
            themeBase?.ApplyTo(toolStrip);
        }
    }
}
