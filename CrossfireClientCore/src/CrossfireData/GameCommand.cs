using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace CrossfireData
{
    /// <summary>
    /// Base of every entry in the game data; entries are matched and overridden by ID.
    /// </summary>
    public abstract class GameCommandBase
    {
        [XmlAttribute]
        public string ID { get; set; }
    }

    /// <summary>
    /// A root menu or toolbar: an ID and its ordered entries.
    /// </summary>
    public class GameCommandGroupBase : GameCommandBase
    {
        [XmlElement("Group", typeof(GameCommandGroup))]
        [XmlElement("GroupRef", typeof(GameGroupRef))]
        [XmlElement("Command", typeof(GameCommand))]
        [XmlElement("CommandRef", typeof(GameCommandRef))]
        [XmlElement("Custom", typeof(GameCommandCustom))]
        [XmlElement("Seperator", typeof(GameCommandSeperator))]
        public List<GameCommandBase> SubItems { get; set; } = new List<GameCommandBase>();
    }

    /// <summary>
    /// A titled group, shown as a drop-down.
    /// </summary>
    public class GameCommandGroup : GameCommandGroupBase
    {
        [XmlAttribute]
        public string Title { get; set; }

        [XmlAttribute]
        public string ToolTip { get; set; }

        [XmlAttribute]
        public string Image { get; set; }
    }

    /// <summary>
    /// Refers to a group of GameData.CommandGroups by ID.
    /// </summary>
    public class GameGroupRef : GameCommandBase
    {
    }

    /// <summary>
    /// Refers to a command of GameData.Commands by ID.
    /// </summary>
    public class GameCommandRef : GameCommandBase
    {
    }

    /// <summary>
    /// A command sent to the server. CommandString may hold {ParameterID} placeholders, which
    /// are asked for when the command runs.
    /// </summary>
    public class GameCommand : GameCommandBase
    {
        [XmlAttribute]
        public string Title { get; set; }

        [XmlAttribute]
        public string ToolTip { get; set; }

        [XmlAttribute]
        public string Image { get; set; }

        [XmlAttribute]
        public string CommandString { get; set; } = string.Empty;

        private GameCommandParameter[] _CommandParameters = new GameCommandParameter[0];

        /// <summary>
        /// Never null: Mono's XmlSerializer sets null when a command has no Parameter element.
        /// </summary>
        [XmlElement("Parameter")]
        public GameCommandParameter[] CommandParameters
        {
            get { return _CommandParameters; }
            set { _CommandParameters = value ?? new GameCommandParameter[0]; }
        }

        /// <summary>
        /// Title with each {ParameterID} shown as &lt;parameter title&gt;.
        /// </summary>
        [XmlIgnore]
        public string ParameteredTitle => ReplaceParameters(Title);

        [XmlIgnore]
        public string ParameteredToolTip => ReplaceParameters(ToolTip);

        private string ReplaceParameters(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            return CommandParameters.Aggregate(text, (t, p) => t.Replace("{" + p.ParameterID + "}", "<" + p.Title + ">"));
        }
    }

    public class GameCommandParameter
    {
        [XmlAttribute]
        public string ParameterID { get; set; }

        [XmlAttribute]
        public string Title { get; set; }
    }

    /// <summary>
    /// An entry filled in by the program; in menus and toolbars the ID names a game panel.
    /// </summary>
    public class GameCommandCustom : GameCommandBase
    {
        [XmlAttribute]
        public string Title { get; set; }

        [XmlAttribute]
        public string ToolTip { get; set; }

        [XmlAttribute]
        public string Image { get; set; }
    }

    public class GameCommandSeperator : GameCommandBase
    {
    }
}
