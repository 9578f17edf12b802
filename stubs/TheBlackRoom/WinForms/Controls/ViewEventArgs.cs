// Replacement for the author's helper library (TheBlackRoom.*): called members only.
using System;
using System.Windows.Forms;

namespace TheBlackRoom.WinForms.Controls
{
    public class ViewEventArgs : EventArgs
    {
        public ViewEventArgs(View view)
        {
            View = view;
        }

        public View View { get; }
    }
}
