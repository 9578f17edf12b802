/*
 * Sends requestinfo queries and parses each replyinfo into a public property chosen by the reply
 * type, then raises InfoAvailable with that type. Text replies are split into lines and ':' fields
 * by GetLines. The exp_table, newcharinfo, startingmap and image_sums replies are read as binary
 * through BufferTokenizer, advancing one offset. Each reply replaces its property with a new
 * object, except image sums, which are merged into one locked dictionary. Properties stay null
 * until their reply arrives.
 */
using CrossfireCore.ServerInterface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CrossfireCore.Managers.InfoManagement
{
    /// <summary>
    /// Asks the server for its static information with requestinfo and keeps each replyinfo.
    /// </summary>
    public class InfoManager : Manager
    {
        public InfoManager(SocketConnection Connection, MessageBuilder Builder, MessageHandler Handler)
            : base(Connection, Builder, Handler)
        {
            Handler.ReplyInfo += Handler_ReplyInfo;
        }

        public event EventHandler<InfoAvailableEventArgs> InfoAvailable;

        public ImageInformation ImageInfo { get; private set; }
        /// <summary>
        /// Filled across several image_sums replies and locked on itself, unlike the other
        /// properties, which are swapped whole.
        /// </summary>
        public Dictionary<Int32, UInt32> ImageSums { get; } = new Dictionary<Int32, UInt32>();
        public Dictionary<Int32, SkillInfo> Skills { get; private set; }
        public UInt64[] ExperienceTable { get; private set; }
        public List<KnowledgeInfo> KnowledgeInfos { get; private set; }
        public Dictionary<UInt32, String> SpellPaths { get; private set; }
        public List<String> Races { get; private set; }
        public List<String> Classes { get; private set; }
        /// <summary>
        /// The newcharinfo lines by variable name, e.g. "points" gives "84", "statrange" "3 18".
        /// </summary>
        public Dictionary<String, String> NewCharInfo { get; private set; }
        public List<StartingMapInfo> StartingMaps { get; private set; }

        /// <summary>
        /// Each request only sends the query. The answer arrives later through Handler_ReplyInfo,
        /// followed by InfoAvailable.
        /// </summary>
        public void RequestSkillInfo() => Builder.SendRequestInfo("skill_info 1");
        public void RequestExperienceTable() => Builder.SendRequestInfo("exp_table");
        public void RequestSpellPaths() => Builder.SendRequestInfo("spell_paths");
        public void RequestKnowledgeInfo() => Builder.SendRequestInfo("knowledge_info");
        public void RequestRaces() => Builder.SendRequestInfo("race_list");
        public void RequestClasses() => Builder.SendRequestInfo("class_list");
        public void RequestStartingMap() => Builder.SendRequestInfo("startingmap");
        public void RequestNewCharInfo() => Builder.SendRequestInfo("newcharinfo");
        public void RequestImageInfo() => Builder.SendRequestInfo("image_info");
        public void RequestMOTD() => Builder.SendRequestInfo("motd");
        public void RequestNews() => Builder.SendRequestInfo("news");
        public void RequestRules() => Builder.SendRequestInfo("rules");
        /// <summary>
        /// start and stop are sent as given. The reply is merged into ImageSums rather than
        /// replacing it.
        /// </summary>
        public void RequestImageSums(Int32 start, Int32 stop) => Builder.SendRequestInfo($"image_sums {start} {stop}");

        /// <summary>
        /// The names of every path set in the mask, comma separated.
        /// </summary>
        public String GetSpellPath(UInt32 path)
        {
            // Example: with paths {1: "Protection", 2: "Fire"} and mask 3, the result is
            // "Protection, Fire" in the dictionary's order. Mask 0, or paths not yet loaded, give
            // an empty string.
            return String.Join(", ", GetSpellPaths(path));
        }

        public List<String> GetSpellPaths(UInt32 path)
        {
            // A path matches when it shares any bit with the mask, so a multi-bit key also matches
            // a mask with only some of its bits.
            return SpellPaths?.Where(x => (x.Key & path) != 0).Select(x => x.Value).ToList() ?? new List<String>();
        }

        /// <summary>
        /// The text replies are lines; each is split on ':'.
        /// </summary>
        private static IEnumerable<String[]> GetLines(Byte[] reply)
        {
            // Empty lines, such as the one after a trailing newline, are dropped. Every ':' splits
            // a line, so field indexes assume the values contain no colon.
            return Encoding.UTF8.GetString(reply).Split('\n').Where(x => x.Length > 0).Select(x => x.Split(':'));
        }

        private void Handler_ReplyInfo(Object sender, MessageHandler.ReplyInfoEventArgs e)
        {
            var reply = e.Reply;
            var offset = 0;

            switch (e.InfoType)
            {
                case "skill_info":
                    // Keyed by the skill number in field 0, so a duplicate number throws from
                    // ToDictionary. A third field, when present, is the face.
                    Skills = GetLines(reply).ToDictionary(x => Int32.Parse(x[0]), x => new SkillInfo()
                    {
                        Name = x[1],
                        Face = x.Length > 2 ? UInt32.Parse(x[2]) : 0,
                    });
                    break;

                case "exp_table":
                    // Level 0 needs no experience; the table then runs from level 1. The real
                    // server counts one level more than it sends.
                    var levels = BufferTokenizer.GetUInt16(reply, ref offset);
                    // The array has levels + 1 slots so that table[n] holds level n. Example:
                    // levels 3 reads three 64-bit values into table[1] to table[3]. A shorter
                    // reply stops the loop early and leaves zeros.
                    var table = new UInt64[levels + 1];
                    for (var i = 1; i <= levels && offset < reply.Length; i++)
                    {
                        table[i] = BufferTokenizer.GetUInt64(reply, ref offset);
                    }
                    ExperienceTable = table;
                    break;

                case "spell_paths":
                    // The key is the path bit value that GetSpellPaths masks against, and the
                    // value is its name.
                    SpellPaths = GetLines(reply).ToDictionary(x => UInt32.Parse(x[0]), x => x[1]);
                    break;

                case "knowledge_info":
                    // Fields 0 to 3 map to Type, Name, Face and CanAttempt. A line with fewer
                    // fields throws an index error.
                    KnowledgeInfos = GetLines(reply).Select(x => new KnowledgeInfo()
                    {
                        Type = x[0],
                        Name = x[1],
                        Face = Int32.Parse(x[2]),
                        CanAttempt = Int32.Parse(x[3]),
                    }).ToList();
                    break;

                case "race_list":
                    // Entries are separated by '|', and empty entries, such as a leading one, are
                    // dropped.
                    Races = Encoding.UTF8.GetString(reply).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    break;

                case "class_list":
                    Classes = Encoding.UTF8.GetString(reply).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    break;

                case "newcharinfo":
                    // Length prefixed, null terminated lines: "<type> <variable> <values>"
                    var newCharInfo = new Dictionary<String, String>();
                    while (offset < reply.Length)
                    {
                        // The split gives at most three parts, so values keep their inner spaces.
                        // The type word is discarded, and a later line with the same variable
                        // overwrites an earlier one. Example: "<type> statrange 3 18" gives key
                        // "statrange" with value "3 18".
                        var line = BufferTokenizer.GetString8(reply, ref offset).TrimEnd('\0').Split(new[] { ' ' }, 3);
                        newCharInfo[line[1]] = line.Length > 2 ? line[2] : String.Empty;
                    }
                    NewCharInfo = newCharInfo;
                    break;

                case "startingmap":
                    // <type><2-byte length><text>; an arch name (INFO_MAP_ARCH_NAME 1) starts each map
                    var maps = new List<StartingMapInfo>();
                    while (offset < reply.Length)
                    {
                        // Type 1 starts a new map and type 2 names the last one started, so a type
                        // 2 before any type 1 throws from Last. Other types are read and skipped.
                        var type = BufferTokenizer.GetByte(reply, ref offset);
                        var text = BufferTokenizer.GetString16(reply, ref offset);
                        if (type == 1)
                            maps.Add(new StartingMapInfo() { ArchName = text });
                        else if (type == 2)
                            maps.Last().Name = text;
                    }
                    StartingMaps = maps;
                    break;

                case "image_info":
                    var lines = GetLines(reply).ToList();
                    ImageInfo = new ImageInformation()
                    {
                        LastFace = Int32.Parse(lines[0][0]),
                        FaceSets = lines.Skip(2).ToList(),
                    };
                    break;

                case "image_sums":
                    var end = reply.Length;
                    // The two leading tokens are skipped before the binary entries.
                    BufferTokenizer.GetToken(reply, ref offset, end);
                    BufferTokenizer.GetToken(reply, ref offset, end);
                    lock (ImageSums)
                    {
                        while (offset < end)
                        {
                            // Each entry is a 16-bit face and a 32-bit sum. A byte and a
                            // length-prefixed string follow, and they are read only to advance the
                            // offset.
                            var face = BufferTokenizer.GetUInt16(reply, ref offset);
                            ImageSums[face] = BufferTokenizer.GetUInt32(reply, ref offset);
                            BufferTokenizer.GetByte(reply, ref offset);
                            BufferTokenizer.GetString8(reply, ref offset);
                        }
                    }
                    break;
            }

            // Raised after the property is set, and also for types with no case here, such as
            // motd, news and rules, so listeners must check InfoType.
            InfoAvailable?.Invoke(this, new InfoAvailableEventArgs() { InfoType = e.InfoType });
        }

        public class InfoAvailableEventArgs : EventArgs
        {
            public String InfoType { get; set; }
        }

        public class SkillInfo
        {
            public String Name { get; set; }
            public UInt32 Face { get; set; }
            public String Description { get; set; } = String.Empty;
        }

        public class StartingMapInfo
        {
            public String ArchName { get; set; }
            public String Name { get; set; }

            /// <summary>
            /// Falls back to the arch name when no type 2 entry named the map.
            /// </summary>
            public override String ToString() => Name ?? ArchName;
        }

        public class KnowledgeInfo
        {
            public String Type { get; set; }
            public String Name { get; set; }
            public Int32 Face { get; set; }
            public Int32 CanAttempt { get; set; }
        }

        /// <summary>
        /// The image_info reply: the last face number and one line per face set,
        /// "number:name:fullname:fallback:WxH:...".
        /// </summary>
        public class ImageInformation
        {
            public Int32 LastFace { get; set; }
            public List<String[]> FaceSets { get; set; }

            public Boolean GetFaceSetGeometry(Int32 faceset, out Int32 TileWidth, out Int32 TileHeight)
            {
                TileWidth = TileHeight = 0;

                // Face sets are matched by their first field as text, so "0" matches 0 but "00"
                // does not, and field 4 holds the size. Example: a set whose field 4 is "32x32"
                // gives width 32 and height 32; an unknown set returns false with both values 0.
                var set = FaceSets.FirstOrDefault(x => x[0] == faceset.ToString());
                var size = set?[4].Split('x');
                return size != null && Int32.TryParse(size[0], out TileWidth) && Int32.TryParse(size[1], out TileHeight);
            }
        }
    }
}
