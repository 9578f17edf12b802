/*
 * Adds a Mini Map Toolbar choice, in the game panel category, to the toolbar settings that a
 * property grid edits. Its setter stores the new value through UpdateSetting.
 */
using System.ComponentModel;
using Common.WinForms;

namespace Crossfire.GamePanels.MiniMapPanel
{
	/// <summary>
	/// Adds the Mini Map toolbar style to the toolbar settings.
	/// </summary>
	public class MiniMapToolbarSettingsPage : ToolbarSettingsPage
	{
		/// <summary>
		/// Starts at Image, the same value as DefaultValue below, so the grid shows an untouched
		/// setting as the default.
		/// </summary>
		private ToolbarDisplayStyles _MiniMapToolbar = ToolbarDisplayStyles.Image;

		[TypeConverter(typeof(EnumDescriptionConverter))]
		[DefaultValue(ToolbarDisplayStyles.Image)]
		[SortedCategory(CategoryGamePanelName, VisualOrder = CategoryGamePanel)]
		[DisplayName("Mini Map Toolbar")]
		[Description("Display style of Mini Map toolbar buttons")]
		public ToolbarDisplayStyles MiniMapToolbar { get => _MiniMapToolbar; set => UpdateSetting(ref _MiniMapToolbar, value); }
	}
}
