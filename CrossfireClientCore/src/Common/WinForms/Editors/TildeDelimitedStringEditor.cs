/*
 * Makes the line editor split and join the edited string at tildes.
 */
namespace Common.WinForms.Editors
{
    public class TildeDelimitedStringEditor : DelimitedStringEditorBase
    {
        override protected char Delimiter
        {
            get
            {
                return '~';
            }
        }
    }
}
