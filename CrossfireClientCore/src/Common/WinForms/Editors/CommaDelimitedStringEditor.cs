/*
 * Makes the line editor split and join the edited string at commas.
 */
namespace Common.WinForms.Editors
{
    public class CommaDelimitedStringEditor : DelimitedStringEditorBase
    {
        override protected char Delimiter
        {
            get
            {
                return ',';
            }
        }
    }
}
