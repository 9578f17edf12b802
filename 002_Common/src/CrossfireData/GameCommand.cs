using System.Collections.Generic;

namespace CrossfireData
{
    /// <summary>
    /// A command from the game data; {name} placeholders in CommandString are asked of the user.
    /// </summary>
    public class GameCommand
    {
        public string CommandString { get; set; }
        public List<GameCommandParameter> CommandParameters { get; set; } = new List<GameCommandParameter>();
    }

    public class GameCommandParameter
    {
        public string ParameterID { get; set; }
        public string Title { get; set; }
    }
}
