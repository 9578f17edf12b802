/*
 * Makes the line editor split and join the edited string at semicolons.
 */
namespace Common.WinForms.Editors
{
    public class SemicolonDelimitedStringEditor : DelimitedStringEditorBase
    {
        override protected char Delimiter
        {
            get
            {
                return ';';
            }
        }
    }
}
