/*
 * Root object for XmlSerializer, where each list is an XML array whose items use the named
 * element, such as a Menus element of Menu elements. CommandGroups and Commands hold the entries
 * that GroupRef and CommandRef reach by ID.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CrossfireData
{
    /// <summary>
    /// The menus, toolbars and commands of the game data files (root element GameData).
    /// </summary>
    public class GameData
    {
        [XmlArrayItem("Menu")]
        public List<GameCommandGroupBase> Menus { get; set; } = new List<GameCommandGroupBase>();

        [XmlArrayItem("Action")]
        public List<GameCommandGroupBase> Actions { get; set; } = new List<GameCommandGroupBase>();

        [XmlArrayItem("Toolbar")]
        public List<GameCommandGroupBase> Toolbars { get; set; } = new List<GameCommandGroupBase>();

        [XmlArrayItem("Group")]
        public List<GameCommandGroup> CommandGroups { get; set; } = new List<GameCommandGroup>();

        [XmlArrayItem("Command")]
        public List<GameCommand> Commands { get; set; } = new List<GameCommand>();
    }
}
