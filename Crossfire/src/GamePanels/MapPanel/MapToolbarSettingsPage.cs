/*
 * Adds a display style setting for the Zoom toolbar buttons, defaulting to Text, to the toolbar
 * settings page. The setting uses the base page's game panel category, and its enum values are
 * shown by description.
 */
using System.ComponentModel;
using Common.WinForms;

namespace Crossfire.GamePanels.MapPanel
{
	public class MapToolbarSettingsPage : ToolbarSettingsPage
	{

		private ToolbarDisplayStyles _ZoomToolbar = ToolbarDisplayStyles.Text;

		[TypeConverter(typeof(EnumDescriptionConverter))]
		[DefaultValue(ToolbarDisplayStyles.Text)]
		[SortedCategory(CategoryGamePanelName, VisualOrder = CategoryGamePanel)]
		[DisplayName("Zoom Toolbar")]
		[Description("Display style of Zoom toolbar buttons")]
		public ToolbarDisplayStyles ZoomToolbar { get => _ZoomToolbar; set => UpdateSetting(ref _ZoomToolbar, value); }

	}
}
