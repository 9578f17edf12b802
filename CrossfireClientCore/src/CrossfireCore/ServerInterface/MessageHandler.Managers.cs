/*
 * Turns the server's item, spell, quest, knowledge, map, animation and text packets into .NET
 * events. AddManagerParsers maps each command word to a parser. Each parser reads fields in wire
 * order from offset up to end and raises one event per record. Batch packets (item2, addspell,
 * addquest, map2) wrap their records in Begin and End events, while delitem and addknowledge raise
 * only per-record events. The one shared state is SpellMonitorLevel: a Setup subscription sets it
 * from the server's spellmon reply, and ParseAddSpell reads it to choose the record layout. That
 * reply must therefore be handled before addspell packets arrive.
 */
using CrossfireCore.ServerConfig.NewClient;
using System;
using System.Collections.Generic;

namespace CrossfireCore.ServerInterface
{
    /// <summary>
    /// Parsers for the packets the managers consume: info replies, messages, items, spells,
    /// quests, knowledge, map, animations and command completion.
    /// </summary>
    public partial class MessageHandler
    {
        /// <summary>
        /// map2 coordinates are sent with this offset added.
        /// </summary>
        private const Int32 Map2CoordOffset = 15;

        /// <summary>
        /// The spellmon level the server accepted, which decides the addspell layout.
        /// </summary>
        private Int32 SpellMonitorLevel = 1;

        /// <summary>
        /// Each event is raised synchronously by the parser for its packet; with no subscriber the
        /// packet is still read but nothing is raised.
        /// </summary>
        public event EventHandler<ReplyInfoEventArgs> ReplyInfo;
        public event EventHandler<DrawExtInfoEventArgs> DrawExtInfo;
        public event EventHandler<DrawInfoEventArgs> DrawInfo;
        public event EventHandler<EventArgs> BeginItem2;
        public event EventHandler<Item2EventArgs> Item2;
        public event EventHandler<EventArgs> EndItem2;
        public event EventHandler<UpdateItemEventArgs> UpdateItem;
        public event EventHandler<DeleteItemEventArgs> DeleteItem;
        public event EventHandler<DeleteInventoryEventArgs> DeleteInventory;
        public event EventHandler<EventArgs> BeginAddSpell;
        public event EventHandler<AddSpellEventArgs> AddSpell;
        public event EventHandler<EventArgs> EndAddSpell;
        public event EventHandler<UpdateSpellEventArgs> UpdateSpell;
        public event EventHandler<DeleteSpellEventArgs> DeleteSpell;
        public event EventHandler<EventArgs> BeginAddQuest;
        public event EventHandler<AddQuestEventArgs> AddQuest;
        public event EventHandler<EventArgs> EndAddQuest;
        public event EventHandler<UpdateQuestEventArgs> UpdateQuest;
        public event EventHandler<AddKnowledgeEventArgs> AddKnowledge;
        public event EventHandler<EventArgs> BeginMap2;
        public event EventHandler<MapLocationEventArgs> MapClear;
        public event EventHandler<MapDarknessEventArgs> MapDarkness;
        public event EventHandler<MapFaceEventArgs> MapFace;
        public event EventHandler<MapAnimationEventArgs> MapAnimation;
        public event EventHandler<EventArgs> EndMap2;
        public event EventHandler<MapScrollEventArgs> MapScroll;
        public event EventHandler<TickEventArgs> Tick;
        public event EventHandler<AnimationEventArgs> Animation;
        public event EventHandler<CompletedCommandEventArgs> CompletedCommand;

        /// <summary>
        /// Registers each parser under the command word the server sends, and subscribes to Setup
        /// so spellmon replies reach SpellMonitorLevel.
        /// </summary>
        partial void AddManagerParsers()
        {
            AddCommandParser("replyinfo", ParseReplyInfo);
            AddCommandParser("drawextinfo", ParseDrawExtInfo);
            AddCommandParser("drawinfo", ParseDrawInfo);
            AddCommandParser("item2", ParseItem2);
            AddCommandParser("upditem", ParseUpdateItem);
            AddCommandParser("delitem", ParseDeleteItem);
            AddCommandParser("delinv", ParseDeleteInventory);
            AddCommandParser("addspell", ParseAddSpell);
            AddCommandParser("updspell", ParseUpdateSpell);
            AddCommandParser("delspell", ParseDeleteSpell);
            AddCommandParser("addquest", ParseAddQuest);
            AddCommandParser("updquest", ParseUpdateQuest);
            AddCommandParser("addknowledge", ParseAddKnowledge);
            AddCommandParser("map2", ParseMap2);
            AddCommandParser("map_scroll", ParseMapScroll);
            AddCommandParser("tick", ParseTick);
            AddCommandParser("anim", ParseAnimation);
            AddCommandParser("comc", ParseCompletedCommand);

            // ParseSetup raises one Setup event per option pair, so a reply of spellmon 2 sets the
            // level to 2. A value that is not a number leaves the level where it was, which is 1
            // by default, and addspell is then read in the shorter layout.
            this.Setup += (s, e) =>
            {
                if (e.SetupCommand == "spellmon" && Int32.TryParse(e.SetupValue, out var level))
                {
                    SpellMonitorLevel = level;
                }
            };
        }

        /// <summary>
        /// The info type runs to the first space or newline; the rest is the reply data.
        /// </summary>
        private void ParseReplyInfo(Byte[] packet, Int32 offset, Int32 end)
        {
            // Finds the end of the info type without moving offset. For example, "skill_info 1 2"
            // stops at the space and gives "skill_info"; with no separator, stop reaches end and
            // the whole payload is the type.
            var stop = offset;
            while (stop < end && packet[stop] != ' ' && packet[stop] != '\n')
            {
                stop++;
            }

            var infoType = BufferTokenizer.GetString(packet, ref offset, stop - offset);
            // Skips the single separator only when one was found; otherwise offset is already at
            // end and Reply gets zero bytes.
            if (offset < end)
            {
                offset++;
            }

            // Reply stays raw bytes, and the subscriber decodes it according to InfoType.
            ReplyInfo?.Invoke(this, new ReplyInfoEventArgs()
            {
                InfoType = infoType,
                Reply = BufferTokenizer.GetBytes(packet, ref offset, end - offset),
            });
        }

        /// <summary>
        /// The three numbers are space-separated text tokens. The message is everything after them,
        /// so it may itself contain spaces.
        /// </summary>
        private void ParseDrawExtInfo(Byte[] packet, Int32 offset, Int32 end)
        {
            DrawExtInfo?.Invoke(this, new DrawExtInfoEventArgs()
            {
                Flags = BufferTokenizer.GetTokenAsInt(packet, ref offset, end),
                MessageType = BufferTokenizer.GetTokenAsInt(packet, ref offset, end),
                SubType = BufferTokenizer.GetTokenAsInt(packet, ref offset, end),
                Message = BufferTokenizer.GetRemainingString(packet, ref offset, end),
            });
        }

        /// <summary>
        /// Same text layout as drawextinfo, but with only a flags token before the message.
        /// </summary>
        private void ParseDrawInfo(Byte[] packet, Int32 offset, Int32 end)
        {
            DrawInfo?.Invoke(this, new DrawInfoEventArgs()
            {
                Flags = BufferTokenizer.GetTokenAsInt(packet, ref offset, end),
                Message = BufferTokenizer.GetRemainingString(packet, ref offset, end),
            });
        }

        /// <summary>
        /// The name holds the singular and plural forms separated by a NUL.
        /// </summary>
        private static void GetItemName(Byte[] packet, ref Int32 offset, out String name, out String namePlural)
        {
            // A name with no NUL gives one element, so the plural falls back to the singular. For
            // example, "sword\0swords" gives "sword" and "swords", and "gold" gives "gold" twice.
            // Text after a second NUL is dropped.
            var names = BufferTokenizer.GetString8(packet, ref offset).Split('\0');
            name = names[0];
            namePlural = names.Length > 1 ? names[1] : names[0];
        }

        private void ParseItem2(Byte[] packet, Int32 offset, Int32 end)
        {
            // The container tag appears once at the head of the packet and is copied into every
            // item record that follows.
            var location = BufferTokenizer.GetUInt32(packet, ref offset);

            BeginItem2?.Invoke(this, EventArgs.Empty);
            // Records are packed back to back with no count, so the loop reads until end; an empty
            // item list still raises BeginItem2 and EndItem2.
            while (offset < end)
            {
                // Object initializers run in written order, so these lines must stay in wire order
                // or every later field is misread.
                var args = new Item2EventArgs()
                {
                    Location = location,
                    Tag = BufferTokenizer.GetUInt32(packet, ref offset),
                    Flags = BufferTokenizer.GetUInt32(packet, ref offset),
                    Weight = BufferTokenizer.GetInt32(packet, ref offset),
                    Face = BufferTokenizer.GetUInt32(packet, ref offset),
                };
                GetItemName(packet, ref offset, out var name, out var namePlural);
                args.Name = name;
                args.NamePlural = namePlural;
                // These fields follow the variable-length name, so they can only be read after
                // GetItemName has moved offset past it.
                args.Animation = BufferTokenizer.GetUInt16(packet, ref offset);
                args.AnimationSpeed = BufferTokenizer.GetByte(packet, ref offset);
                args.NumberOf = BufferTokenizer.GetUInt32(packet, ref offset);
                args.ClientType = BufferTokenizer.GetUInt16(packet, ref offset);

                Item2?.Invoke(this, args);
            }
            EndItem2?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Values follow in the order of the update flags, lowest bit first.
        /// </summary>
        private void ParseUpdateItem(Byte[] packet, Int32 offset, Int32 end)
        {
            // Fields whose bit is clear take no bytes and keep their default of 0 or null. For
            // example, flags with only Weight and NumberOf set read a 4-byte weight and then a
            // 4-byte count.
            var args = new UpdateItemEventArgs()
            {
                UpdateFlags = (UpdateTypes)BufferTokenizer.GetByte(packet, ref offset),
                Tag = BufferTokenizer.GetUInt32(packet, ref offset),
            };

            // Present values are packed in flag order, so these checks must keep this order; end
            // is not consulted.
            if (args.UpdateFlags.HasFlag(UpdateTypes.Location))
                args.Location = BufferTokenizer.GetUInt32(packet, ref offset);
            if (args.UpdateFlags.HasFlag(UpdateTypes.Flags))
                args.Flags = BufferTokenizer.GetUInt32(packet, ref offset);
            if (args.UpdateFlags.HasFlag(UpdateTypes.Weight))
                args.Weight = BufferTokenizer.GetInt32(packet, ref offset);
            if (args.UpdateFlags.HasFlag(UpdateTypes.Face))
                args.Face = BufferTokenizer.GetUInt32(packet, ref offset);
            if (args.UpdateFlags.HasFlag(UpdateTypes.Name))
            {
                GetItemName(packet, ref offset, out var name, out var namePlural);
                args.Name = name;
                args.NamePlural = namePlural;
            }
            if (args.UpdateFlags.HasFlag(UpdateTypes.Animation))
                args.Animation = BufferTokenizer.GetUInt16(packet, ref offset);
            if (args.UpdateFlags.HasFlag(UpdateTypes.AnimationSpeed))
                args.AnimationSpeed = BufferTokenizer.GetByte(packet, ref offset);
            if (args.UpdateFlags.HasFlag(UpdateTypes.NumberOf))
                args.NumberOf = BufferTokenizer.GetUInt32(packet, ref offset);

            UpdateItem?.Invoke(this, args);
        }

        private void ParseDeleteItem(Byte[] packet, Int32 offset, Int32 end)
        {
            // The payload is a bare list of 4-byte tags, each raising its own DeleteItem; an empty
            // payload raises nothing.
            while (offset < end)
            {
                DeleteItem?.Invoke(this, new DeleteItemEventArgs() { Tag = BufferTokenizer.GetUInt32(packet, ref offset) });
            }
        }

        private void ParseDeleteInventory(Byte[] packet, Int32 offset, Int32 end)
        {
            // Unlike delitem, the container tag arrives as a text token and is cast to unsigned.
            DeleteInventory?.Invoke(this, new DeleteInventoryEventArgs() { Tag = (UInt32)BufferTokenizer.GetTokenAsInt(packet, ref offset, end) });
        }

        /// <summary>
        /// Usage and requirements follow the description only with spellmon 2.
        /// </summary>
        private void ParseAddSpell(Byte[] packet, Int32 offset, Int32 end)
        {
            BeginAddSpell?.Invoke(this, EventArgs.Empty);
            while (offset < end)
            {
                // Name carries an 8-bit length prefix, while Description carries a 16-bit one.
                var args = new AddSpellEventArgs()
                {
                    SpellTag = BufferTokenizer.GetUInt32(packet, ref offset),
                    Level = BufferTokenizer.GetInt16(packet, ref offset),
                    CastingTime = BufferTokenizer.GetInt16(packet, ref offset),
                    Mana = BufferTokenizer.GetInt16(packet, ref offset),
                    Grace = BufferTokenizer.GetInt16(packet, ref offset),
                    Damage = BufferTokenizer.GetInt16(packet, ref offset),
                    Skill = BufferTokenizer.GetByte(packet, ref offset),
                    Path = BufferTokenizer.GetUInt32(packet, ref offset),
                    Face = BufferTokenizer.GetInt32(packet, ref offset),
                    Name = BufferTokenizer.GetString8(packet, ref offset),
                    Description = BufferTokenizer.GetString16(packet, ref offset),
                };

                // At level 1 the record ends at the description and Requirements keeps its empty
                // default. At 2 or above, a usage byte and an 8-bit length-prefixed string follow;
                // reading the wrong layout misaligns every later spell in the packet.
                if (this.SpellMonitorLevel >= 2)
                {
                    args.Usage = BufferTokenizer.GetByte(packet, ref offset);
                    args.Requirements = BufferTokenizer.GetString8(packet, ref offset);
                }

                AddSpell?.Invoke(this, args);
            }
            EndAddSpell?.Invoke(this, EventArgs.Empty);
        }

        private void ParseUpdateSpell(Byte[] packet, Int32 offset, Int32 end)
        {
            // Same scheme as upditem: the flags byte picks which 16-bit values follow, in Mana,
            // Grace, Damage order, and unset ones stay 0.
            var args = new UpdateSpellEventArgs()
            {
                UpdateFlags = (SpellUpdateTypes)BufferTokenizer.GetByte(packet, ref offset),
                SpellTag = BufferTokenizer.GetUInt32(packet, ref offset),
            };

            if (args.UpdateFlags.HasFlag(SpellUpdateTypes.Mana))
                args.Mana = BufferTokenizer.GetInt16(packet, ref offset);
            if (args.UpdateFlags.HasFlag(SpellUpdateTypes.Grace))
                args.Grace = BufferTokenizer.GetInt16(packet, ref offset);
            if (args.UpdateFlags.HasFlag(SpellUpdateTypes.Damage))
                args.Damage = BufferTokenizer.GetInt16(packet, ref offset);

            UpdateSpell?.Invoke(this, args);
        }

        private void ParseDeleteSpell(Byte[] packet, Int32 offset, Int32 end)
        {
            // Reads one tag; any bytes after it are ignored.
            DeleteSpell?.Invoke(this, new DeleteSpellEventArgs() { SpellTag = BufferTokenizer.GetUInt32(packet, ref offset) });
        }

        private void ParseAddQuest(Byte[] packet, Int32 offset, Int32 end)
        {
            BeginAddQuest?.Invoke(this, EventArgs.Empty);
            while (offset < end)
            {
                // Each quest record is read in full before the next; Title and Step carry 16-bit
                // length prefixes.
                AddQuest?.Invoke(this, new AddQuestEventArgs()
                {
                    Code = BufferTokenizer.GetUInt32(packet, ref offset),
                    Title = BufferTokenizer.GetString16(packet, ref offset),
                    Face = BufferTokenizer.GetInt32(packet, ref offset),
                    Replay = BufferTokenizer.GetByte(packet, ref offset),
                    Parent = BufferTokenizer.GetUInt32(packet, ref offset),
                    End = BufferTokenizer.GetByte(packet, ref offset),
                    Step = BufferTokenizer.GetString16(packet, ref offset),
                });
            }
            EndAddQuest?.Invoke(this, EventArgs.Empty);
        }

        private void ParseUpdateQuest(Byte[] packet, Int32 offset, Int32 end)
        {
            // updquest carries only the quest code, its end byte and the new step text, not the
            // title, face or parent.
            UpdateQuest?.Invoke(this, new UpdateQuestEventArgs()
            {
                Code = BufferTokenizer.GetUInt32(packet, ref offset),
                End = BufferTokenizer.GetByte(packet, ref offset),
                Step = BufferTokenizer.GetString16(packet, ref offset),
            });
        }

        private void ParseAddKnowledge(Byte[] packet, Int32 offset, Int32 end)
        {
            // Knowledge records have no Begin or End bracket, so subscribers see each entry on its
            // own.
            while (offset < end)
            {
                AddKnowledge?.Invoke(this, new AddKnowledgeEventArgs()
                {
                    Code = BufferTokenizer.GetUInt32(packet, ref offset),
                    Type = BufferTokenizer.GetString16(packet, ref offset),
                    Title = BufferTokenizer.GetString16(packet, ref offset),
                    Face = BufferTokenizer.GetInt32(packet, ref offset),
                });
            }
        }

        /// <summary>
        /// Each coordinate (x in the top 6 bits, y in the next 6, a type in the low 4) is followed
        /// by len/type bytes until 255. Type 1 coordinates carry a scroll, not a cell.
        /// </summary>
        private void ParseMap2(Byte[] packet, Int32 offset, Int32 end)
        {
            BeginMap2?.Invoke(this, EventArgs.Empty);
            while (offset < end)
            {
                // Example: coord 16704 holds 16 in the top 6 bits, 20 in the next 6 and 0 in the
                // low 4. Removing Map2CoordOffset gives x = 1 and y = 5, so a raw 0 stands for
                // -15.
                var coord = BufferTokenizer.GetUInt16(packet, ref offset);
                var x = ((coord >> 10) & 0x3f) - Map2CoordOffset;
                var y = ((coord >> 4) & 0x3f) - Map2CoordOffset;

                // A scroll coordinate has no len/type bytes after it, so the loop moves straight
                // to the next coordinate.
                if ((coord & 0x0f) == 1)
                {
                    MapScroll?.Invoke(this, new MapScrollEventArgs() { ScrollX = x, ScrollY = y });
                    continue;
                }

                // Reads this cell's records until the 255 terminator; reaching end first also
                // stops it.
                while (offset < end)
                {
                    var lenType = BufferTokenizer.GetByte(packet, ref offset);
                    if (lenType == 255)
                    {
                        break;
                    }

                    // The top 3 bits are the payload length and the low 5 bits the record type.
                    // For example, 0x50 is length 2, type 0x10 (a face on layer 0), and 0x21 is
                    // length 1, type 1 (darkness).
                    var length = lenType >> 5;
                    var type = lenType & 0x1f;
                    // A length of 7 means 7 plus the next byte. That extra byte is not counted in
                    // the length, because next is computed after it is read.
                    if (length == 7)
                    {
                        length += BufferTokenizer.GetByte(packet, ref offset);
                    }
                    // next marks the end of this record whatever the branch reads. This lets
                    // unknown types be skipped, and a branch that reads fewer bytes than length
                    // still leaves offset aligned.
                    var next = offset + length;

                    // Type 0 has no payload and clears the cell.
                    if (type == 0)
                    {
                        MapClear?.Invoke(this, new MapLocationEventArgs() { X = x, Y = y });
                    }
                    else if (type == 1)
                    {
                        MapDarkness?.Invoke(this, new MapDarknessEventArgs() { X = x, Y = y, Darkness = BufferTokenizer.GetByte(packet, ref offset) });
                    }
                    else if (type >= 0x10 && type <= 0x19)
                    {
                        // ParseMap2Layer takes offset by value, so its reads do not move this
                        // loop's offset. The layer index is type minus 0x10, giving 0 to 9.
                        ParseMap2Layer(packet, offset, length, x, y, type - 0x10);
                    }

                    // Jumping to next realigns after every record, whatever its branch read.
                    offset = next;
                }
            }
            EndMap2?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A face with the high bit set is an animation, followed by its speed; a smooth byte may
        /// come last in either case.
        /// </summary>
        private void ParseMap2Layer(Byte[] packet, Int32 offset, Int32 length, Int32 x, Int32 y, Int32 layer)
        {
            // The two bytes are a face number when the high bit is clear, and animation data
            // otherwise.
            var face = BufferTokenizer.GetUInt16(packet, ref offset);

            // Extra bytes are read only as far as length allows. A 3-byte face record adds a
            // smooth byte, and a 2-byte one gives Smooth 0.
            if ((face & 0x8000) == 0)
            {
                MapFace?.Invoke(this, new MapFaceEventArgs()
                {
                    X = x,
                    Y = y,
                    Layer = layer,
                    Face = face,
                    Smooth = length > 2 ? BufferTokenizer.GetByte(packet, ref offset) : (Byte)0,
                });
                return;
            }

            // Example: 0xA005 has the high bit set, so Animation is 0xA005 & 0x1fff = 5 and
            // AnimationType is (0xA005 >> 13) & 3 = 1. Length 3 adds a speed byte, and length 4
            // adds both speed and smooth.
            MapAnimation?.Invoke(this, new MapAnimationEventArgs()
            {
                X = x,
                Y = y,
                Layer = layer,
                Animation = (UInt16)(face & 0x1fff),
                AnimationType = (face >> 13) & 0x03,
                AnimationSpeed = length > 2 ? BufferTokenizer.GetByte(packet, ref offset) : (Byte)0,
                Smooth = length > 3 ? BufferTokenizer.GetByte(packet, ref offset) : (Byte)0,
            });
        }

        private void ParseMapScroll(Byte[] packet, Int32 offset, Int32 end)
        {
            // map_scroll sends the shift as two text tokens, unlike the binary scroll inside map2;
            // both raise the same MapScroll event.
            MapScroll?.Invoke(this, new MapScrollEventArgs()
            {
                ScrollX = BufferTokenizer.GetTokenAsInt(packet, ref offset, end),
                ScrollY = BufferTokenizer.GetTokenAsInt(packet, ref offset, end),
            });
        }

        private void ParseTick(Byte[] packet, Int32 offset, Int32 end)
        {
            Tick?.Invoke(this, new TickEventArgs() { TickCount = BufferTokenizer.GetUInt32(packet, ref offset) });
        }

        private void ParseAnimation(Byte[] packet, Int32 offset, Int32 end)
        {
            // The header holds the animation number and flags; every remaining 2-byte word is a
            // face.
            var args = new AnimationEventArgs()
            {
                AnimationNumber = BufferTokenizer.GetUInt16(packet, ref offset),
                AnimationFlags = BufferTokenizer.GetUInt16(packet, ref offset),
            };

            var faces = new List<UInt16>();
            // No face count is sent, so faces are read until end; a header-only packet gives an
            // empty array.
            while (offset < end)
            {
                faces.Add(BufferTokenizer.GetUInt16(packet, ref offset));
            }
            args.AnimationFaces = faces.ToArray();

            Animation?.Invoke(this, args);
        }

        private void ParseCompletedCommand(Byte[] packet, Int32 offset, Int32 end)
        {
            // comc carries a 16-bit number and a 32-bit time, read in that order.
            CompletedCommand?.Invoke(this, new CompletedCommandEventArgs()
            {
                Packet = BufferTokenizer.GetUInt16(packet, ref offset),
                Time = BufferTokenizer.GetUInt32(packet, ref offset),
            });
        }

        public class ReplyInfoEventArgs : EventArgs
        {
            public String InfoType { get; set; }
            /// <summary>
            /// Raw bytes from just after the separator to the end of the packet.
            /// </summary>
            public Byte[] Reply { get; set; }
        }

        public class DrawExtInfoEventArgs : EventArgs
        {
            public Int32 Flags { get; set; }
            public Int32 MessageType { get; set; }
            public Int32 SubType { get; set; }
            public String Message { get; set; }
        }

        public class DrawInfoEventArgs : EventArgs
        {
            public Int32 Flags { get; set; }
            public String Message { get; set; }
        }

        public class Item2EventArgs : EventArgs
        {
            public UInt32 Location { get; set; }
            public UInt32 Tag { get; set; }
            public UInt32 Flags { get; set; }
            public Int32 Weight { get; set; }
            public UInt32 Face { get; set; }
            public String Name { get; set; }
            public String NamePlural { get; set; }
            public UInt16 Animation { get; set; }
            public Byte AnimationSpeed { get; set; }
            public UInt32 NumberOf { get; set; }
            public UInt16 ClientType { get; set; }
        }

        /// <summary>
        /// Only the fields named in UpdateFlags carry values.
        /// </summary>
        public class UpdateItemEventArgs : Item2EventArgs
        {
            public UpdateTypes UpdateFlags { get; set; }
        }

        public class DeleteItemEventArgs : EventArgs
        {
            public UInt32 Tag { get; set; }
        }

        public class DeleteInventoryEventArgs : EventArgs
        {
            public UInt32 Tag { get; set; }
        }

        public class AddSpellEventArgs : EventArgs
        {
            public UInt32 SpellTag { get; set; }
            public Int16 Level { get; set; }
            public Int16 CastingTime { get; set; }
            public Int16 Mana { get; set; }
            public Int16 Grace { get; set; }
            public Int16 Damage { get; set; }
            public Byte Skill { get; set; }
            public UInt32 Path { get; set; }
            public Int32 Face { get; set; }
            public String Name { get; set; }
            public String Description { get; set; }
            public Byte Usage { get; set; }
            /// <summary>
            /// Stays empty unless the spellmon level is 2 or above, since ParseAddSpell only sets
            /// it then.
            /// </summary>
            public String Requirements { get; set; } = String.Empty;
        }

        public class UpdateSpellEventArgs : EventArgs
        {
            public SpellUpdateTypes UpdateFlags { get; set; }
            public UInt32 SpellTag { get; set; }
            public Int16 Mana { get; set; }
            public Int16 Grace { get; set; }
            public Int16 Damage { get; set; }
        }

        public class DeleteSpellEventArgs : EventArgs
        {
            public UInt32 SpellTag { get; set; }
        }

        public class AddQuestEventArgs : EventArgs
        {
            public UInt32 Code { get; set; }
            public String Title { get; set; }
            public Int32 Face { get; set; }
            public Byte Replay { get; set; }
            public UInt32 Parent { get; set; }
            public Byte End { get; set; }
            public String Step { get; set; }
        }

        public class UpdateQuestEventArgs : EventArgs
        {
            public UInt32 Code { get; set; }
            public Byte End { get; set; }
            public String Step { get; set; }
        }

        public class AddKnowledgeEventArgs : EventArgs
        {
            public UInt32 Code { get; set; }
            public String Type { get; set; }
            public String Title { get; set; }
            public Int32 Face { get; set; }
        }

        /// <summary>
        /// A map2 cell, relative to the top left of the viewport.
        /// </summary>
        public class MapLocationEventArgs : EventArgs
        {
            public Int32 X { get; set; }
            public Int32 Y { get; set; }
        }

        public class MapDarknessEventArgs : MapLocationEventArgs
        {
            public Byte Darkness { get; set; }
        }

        public class MapFaceEventArgs : MapLocationEventArgs
        {
            /// <summary>
            /// 0 to 9, taken from the map2 record type minus 0x10.
            /// </summary>
            public Int32 Layer { get; set; }
            public UInt16 Face { get; set; }
            public Byte Smooth { get; set; }
        }

        public class MapAnimationEventArgs : MapLocationEventArgs
        {
            public Int32 Layer { get; set; }
            public UInt16 Animation { get; set; }
            /// <summary>
            /// The two bits above the 13-bit animation number, so 0 to 3.
            /// </summary>
            public Int32 AnimationType { get; set; }
            public Byte AnimationSpeed { get; set; }
            public Byte Smooth { get; set; }
        }

        public class MapScrollEventArgs : EventArgs
        {
            public Int32 ScrollX { get; set; }
            public Int32 ScrollY { get; set; }
        }

        public class TickEventArgs : EventArgs
        {
            public UInt32 TickCount { get; set; }
        }

        public class AnimationEventArgs : EventArgs
        {
            public UInt16 AnimationNumber { get; set; }
            public UInt16 AnimationFlags { get; set; }
            /// <summary>
            /// One entry per face word in the anim packet, in the order sent.
            /// </summary>
            public UInt16[] AnimationFaces { get; set; }
        }

        public class CompletedCommandEventArgs : EventArgs
        {
            public UInt16 Packet { get; set; }
            public UInt32 Time { get; set; }
        }
    }
}
