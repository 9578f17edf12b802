/*
 * Carries the login method the server answered with, where 0 means the addme path.
 */
using System;

namespace Crossfire
{
    public class LoginEventArgs : EventArgs
    {
        public Int32 LoginMethod { get; set; }
    }
}
