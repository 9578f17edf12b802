namespace Crossfire.Utility
{
    using System.Windows.Forms;

    public static class FormHelper
    {
        /// <summary>
        /// True when the key data is a modifier key on its own (Shift, Control, Alt or Windows).
        /// </summary>
        public static bool CheckOnlyModifier(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.ShiftKey:
                case Keys.LShiftKey:
                case Keys.RShiftKey:
                case Keys.ControlKey:
                case Keys.LControlKey:
                case Keys.RControlKey:
                case Keys.Menu:
                case Keys.LMenu:
                case Keys.RMenu:
                case Keys.LWin:
                case Keys.RWin:
                    return true;
                default:
                    return false;
            }
        }
    }
}
