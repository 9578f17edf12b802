/*
 * Event arguments for a user command. Handlers may cancel it through the inherited Cancel flag or
 * rewrite it by setting Command, Parameters or Repeat. Each setter records the assignment in the
 * matching Updated flag, which stays true once set.
 */
namespace Crossfire.Managers
{
    using System.ComponentModel;

    public class UserCommandEventArgs : CancelEventArgs
    {
        private int _Repeat;
        private string _Command = string.Empty;
        private string _Parameters = string.Empty;

        /// <summary>
        /// The constructor assigns through the properties, so all three Updated flags are already
        /// true when the object is created.
        /// </summary>
        public UserCommandEventArgs(string command, string parameters, int repeat)
        {
            this.Command = command;
            this.Parameters = parameters;
            this.Repeat = repeat;
        }

        public string Command
        {
            get => this._Command;
            set
            {
                this._Command = value;
                this.UpdatedCommand = true;
            }
        }

        public string Parameters
        {
            get => this._Parameters;
            set
            {
                this._Parameters = value;
                this.UpdatedParameters = true;
            }
        }

        public int Repeat
        {
            get => this._Repeat;
            set
            {
                this._Repeat = value;
                this.UpdatedRepeat = true;
            }
        }

        public bool UpdatedCommand { get; private set; } = false;
        public bool UpdatedParameters { get; private set; } = false;
        public bool UpdatedRepeat { get; private set; } = false;
    }
}
