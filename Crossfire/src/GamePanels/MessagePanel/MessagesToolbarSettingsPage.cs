using Common.WinForms;
using System.ComponentModel;
using System.Windows.Forms;

namespace Crossfire.GamePanels.MessagePanel
{
    /// <summary>
    /// Settings for the Messages tab
    /// </summary>
    public class MessagesToolbarSettingsPage : ToolbarSettingsPage
    {
        /// <summary>
        /// Initial style is text only, matching the DefaultValue attribute on MessagesToolbar.
        /// </summary>
        private ToolbarDisplayStyles _MessagesToolbar = ToolbarDisplayStyles.Text;

        /// <summary>
        /// Construct the default settings for this type
        /// </summary>
        public MessagesToolbarSettingsPage()
        {
            // Sets the base location to Top so the instance matches the DefaultValue on the
            // override below.
            ToolbarLocation = TabAlignment.Top;
        }
        /// <summary>
        /// Where to display the game panel toolbars
        /// </summary>
        [DefaultValue(TabAlignment.Top)]
        public override TabAlignment ToolbarLocation { get => base.ToolbarLocation; set => base.ToolbarLocation = value; }

        /// <summary>
        /// Toolbar style for the game panel toolbars
        /// </summary>
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [DefaultValue(ToolbarDisplayStyles.Text)]
        [SortedCategory(CategoryGamePanelName, CategoryGamePanel)]
        [DisplayName("Messages Toolbar")]
        [Description("Display style of Messages toolbar buttons")]
        public ToolbarDisplayStyles MessagesToolbar { get => _MessagesToolbar; set => UpdateSetting(ref _MessagesToolbar, value); }
    }
}
