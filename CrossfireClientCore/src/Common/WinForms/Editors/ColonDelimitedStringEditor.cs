/*
 * Makes the line editor split and join the edited string at colons.
 */
namespace Common.WinForms.Editors
{
    public class ColonDelimitedStringEditor : DelimitedStringEditorBase
    {
        override protected char Delimiter
        {
            get
            {
                return ':';
            }
        }
    }
}
