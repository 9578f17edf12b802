/*
 * Holds the hotkey panel's settings: how many buttons to create, how many go on each row, and the
 * image size. The count is clamped to the range 1 to 24 in its setter. Buttons per row is stored
 * as given, and the panel clamps it when laying out. Each value is passed through UpdateSetting
 * with its own name.
 */
using Common.Settings;
using Common.WinForms;
using Crossfire.GameSettings;
using Crossfire.GamePanels.Settings;
using Crossfire.Properties;
using CrossfireClientCore.QuickKeys;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TheBlackRoom.System.Extensions;

namespace Crossfire.GamePanels.HotkeyPanel
{
    [DefaultProperty("ImageSize")]
    public class GameSettingsHotkeyDisplay : SettingsPage
    {
        public override string SettingsDefaultGroupName { get { return "Hotkey Panel"; } }
        public override string SettingsDefaultDisplayName { get { return "General"; } }

        [DefaultValue(6)]
        [SortedCategory("General", 1)]
        [DisplayName("Hotkey Count")]
        [Description("Total number of hotkey buttons to display on hotkey bar. Note that a restart is required to change this setting.")]
        public int HotkeyCount
        {
            get { return m_HotkeyCount; }
            // Clamped before it is stored: 0 becomes 1, 30 becomes 24, and 10 stays 10.
            set { UpdateSetting(ref m_HotkeyCount, Math.Max(1, Math.Min(24, value)), "HotkeyCount"); }
        }
        private int m_HotkeyCount = 6;

        [DefaultValue(6)]
        [SortedCategory("Display", 2)]
        [DisplayName("Buttons Per Row")]
        [Description("Number of hotkey buttons per row on the hotkey bar.")]
        public int ButtonsPerRow
        {
            get { return m_ButtonsPerRow; }
            // No clamping here; LayoutHotkeys keeps the column count between 1 and the number of
            // buttons.
            set { UpdateSetting(ref m_ButtonsPerRow, value, "ButtonsPerRow"); }
        }
        private int m_ButtonsPerRow = 6;

        [TypeConverter(typeof(EnumDescriptionConverter))]
        [DefaultValue(GameSettings.RowDisplayHeights._32)]
        [SortedCategory("Experimental", 9)]
        [DisplayName("Image Size")]
        [Description("Image Size of faces within Hotkey button")]
        public RowDisplayHeights ImageSize
        {
            get { return m_ImageSize; }
            // A change is handled by the panel, which resizes and rescales every hotkey button.
            set { UpdateSetting(ref this.m_ImageSize, value, "ImageSize"); }
        }
        private RowDisplayHeights m_ImageSize = RowDisplayHeights._32;
    }
}
