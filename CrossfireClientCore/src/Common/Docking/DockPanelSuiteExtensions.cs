/*
 * Helpers over the DockPanel Suite library for placing content and batching layout work. The three
 * placement methods ask the panel theme's DockPaneFactory for a new pane holding the content and
 * assign that pane to the content's DockHandler.Pane. SuspendDockLayout and ResumeDockLayout wrap
 * the panel and its left, right, top, bottom and document dock windows, resuming in the reverse of
 * the suspend order.
 */
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Common.Docking
{
    public static class DockPanelSuiteExtensions
    {
        public static void FloatAt(this IDockContent Content, DockPanel DockPanel, Rectangle floatWindowBounds, bool show)
        {
            // Builds a floating pane at floatWindowBounds; show is passed to the factory
            // unchanged, and the assignment attaches the content to the new pane.
            Content.DockHandler.Pane = DockPanel.Theme.Extender.DockPaneFactory
                    .CreateDockPane(Content, floatWindowBounds, show);
        }

        public static void DockTo(this IDockContent Content, DockPanel DockPanel, DockState visibleState, bool show)
        {
            Content.DockHandler.Pane = DockPanel.Theme.Extender.DockPaneFactory.CreateDockPane(Content,
                visibleState, show);
        }
        /// <summary>
        /// Docks beside previousPane on the side given by alignment; proportion goes to the factory
        /// unchanged, and show defaults to false only in this overload.
        /// </summary>
        public static void DockTo(this IDockContent Content, DockPanel DockPanel, DockPane previousPane, DockAlignment alignment, double proportion, bool show = false)
        {
            Content.DockHandler.Pane = DockPanel.Theme.Extender.DockPaneFactory.CreateDockPane(Content,
                previousPane, alignment, proportion, show);
        }

        public static void SuspendDockLayout(this DockPanel dockPanel, bool allWindows)
        {
            // The panel is suspended before its five dock windows, and ResumeDockLayout resumes
            // the windows first and the panel last.
            dockPanel.SuspendLayout(allWindows);
            dockPanel.DockWindows[DockState.DockLeft].SuspendLayout();
            dockPanel.DockWindows[DockState.DockRight].SuspendLayout();
            dockPanel.DockWindows[DockState.DockTop].SuspendLayout();
            dockPanel.DockWindows[DockState.DockBottom].SuspendLayout();
            dockPanel.DockWindows[DockState.Document].SuspendLayout();
        }

        public static void ResumeDockLayout(this DockPanel dockPanel, bool performLayout, bool allWindows = true)
        {
            dockPanel.DockWindows[DockState.DockLeft].ResumeLayout(performLayout);
            dockPanel.DockWindows[DockState.DockRight].ResumeLayout(performLayout);
            dockPanel.DockWindows[DockState.DockTop].ResumeLayout(performLayout);
            dockPanel.DockWindows[DockState.DockBottom].ResumeLayout(performLayout);
            dockPanel.DockWindows[DockState.Document].ResumeLayout(performLayout);
            // Resuming the panel last lets its own layout pass run after every dock window has
            // resumed.
            dockPanel.ResumeLayout(performLayout, allWindows);
        }

    }
}
