/*
 * Adds two toolbar display-style options for the knowledge panel to the toolbar settings page.
 * Their category name and order come from constants inherited from ToolbarSettingsPage.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Common.WinForms;

namespace Crossfire.GamePanels.KnowledgePanel
{
    public class KnowledgeToolbarSettingsPage : ToolbarSettingsPage
    {
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [DefaultValue(ToolbarDisplayStyles.Both)]
        [SortedCategory(CategoryGamePanelName, CategoryGamePanel)]
        [DisplayName("Knowledge Toolbar")]
        [Description("Display style of Knowledge toolbar buttons")]
        public ToolbarDisplayStyles KnowledgeToolbar { get { return _KnowledgeToolbar; } set { UpdateSetting(ref _KnowledgeToolbar, value); } }
        /// <summary>
        /// The knowledge toolbar starts as Both, matching its DefaultValue attribute.
        /// </summary>
        private ToolbarDisplayStyles _KnowledgeToolbar = ToolbarDisplayStyles.Both;

        [TypeConverter(typeof(EnumDescriptionConverter))]
        [DefaultValue(ToolbarDisplayStyles.Text)]
        [SortedCategory(CategoryGamePanelName, CategoryGamePanel)]
        [DisplayName("Search Toolbar")]
        [Description("Display style of Search toolbar buttons")]
        public ToolbarDisplayStyles SearchToolbar { get { return _SearchToolbar; } set { UpdateSetting(ref _SearchToolbar, value); } }
        /// <summary>
        /// The search toolbar defaults to Text rather than Both, and this initializer must stay in
        /// step with the DefaultValue attribute above.
        /// </summary>
        private ToolbarDisplayStyles _SearchToolbar = ToolbarDisplayStyles.Text;
    }
}
