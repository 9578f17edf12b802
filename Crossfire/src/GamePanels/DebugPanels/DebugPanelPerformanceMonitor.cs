/*
 * A debug panel holding a details-view list with Name, Count, Elapsed and Average columns, plus a
 * one-second timer and a double-click handler. The list takes its background, foreground and font
 * from the panel theme, and a theme helper gets each new theme. Its last column is stretched to
 * the remaining width when the panel is shown and whenever it is resized.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using Common;

using CrossfireClientCore.GamePanels;
using Crossfire.GameSettings;

using Common.WinForms;
using TheBlackRoom.WinForms.Extensions;
using TheBlackRoom.System.Extensions;
using static System.Windows.Forms.ListViewItem;
using System.Reflection.Emit;
using System.Drawing.Drawing2D;

namespace Crossfire.GamePanels.DebugPanels
{
	[System.ComponentModel.Composition.Export(typeof(GamePanelBase))]
	public partial class DebugPanelPerformanceMonitor : GamePanelBase
	{
        /// <summary>
        /// This helper is created once around lvPerfMon, and ThemeChanged hands every new theme to
        /// it.
        /// </summary>
        readonly GameSettingsThemeListViewThemeHelper listViewThemeHelper;

		public DebugPanelPerformanceMonitor()
		{
			InitializeComponent();

            this.lvPerfMon.SetDoubleBuffered(true);

            this.lvPerfMon.ShowItemToolTips = false;

            this.listViewThemeHelper = new GameSettingsThemeListViewThemeHelper(this.lvPerfMon);
		}

        /// <summary>
        /// The base panel applies its own theme first; passing the theme to the helper afterwards
        /// lets the list view's styling follow the same theme.
        /// </summary>
        protected override void ThemeChanged(GameSettingsThemeWindow theme, Common.Settings.SettingChangedEventArgs e)
        {
            base.ThemeChanged(theme, e);

            this.listViewThemeHelper.Theme = theme;
        }

        public override GamePanelTypeFlags GamePanelType => GamePanelTypeFlags.Debug;

        public override ToolStripItemDisplayStyle ToolBarDisplayStyle => ToolStripItemDisplayStyle.None;

        /// <summary>
        /// Adding lvPerfMon to the base control sets makes the base theme code colour and set the
        /// font of the list as well as the panel.
        /// </summary>
        protected override IEnumerable<Control> ApplyThemeBackgroundColour => base.ApplyThemeBackgroundColour.Concat(lvPerfMon);
        protected override IEnumerable<Control> ApplyThemeForegroundColour => base.ApplyThemeForegroundColour.Concat(lvPerfMon);
        protected override IEnumerable<Control> ApplyThemeFont => base.ApplyThemeFont.Concat(lvPerfMon);

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // configure column widths
            if (this.lvPerfMon.View == View.Details)
                this.lvPerfMon.AutoResizeLastColumn();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // A size change can arrive before InitializeComponent has created lvPerfMon, so there
            // is no list to resize yet.
            if ( null==this.lvPerfMon )
                return;

            // configure column widths
            if (this.lvPerfMon.View == View.Details)
                this.lvPerfMon.AutoResizeLastColumn();
        }

		private void lvPerfMon_SizeChanged(object sender, EventArgs e)
		{
            // configure column widths
            this.lvPerfMon.AutoResizeLastColumn();
		}

		private void timerInverval_Tick(object sender, EventArgs e)
		{
		}

		private void lvPerfMon_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			
		}
	}
}
