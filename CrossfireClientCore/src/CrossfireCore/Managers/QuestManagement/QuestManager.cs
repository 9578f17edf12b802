/*
 * Keeps the player's quest list in step with the server's quest messages. A begin and an end
 * notification bracket each batch of added quests, and each added quest becomes a Quest copied
 * field for field from its message. An update message finds the stored quest by its code and
 * overwrites only its end flag and step text.
 */
using CrossfireCore.ServerInterface;
using System;
using System.Linq;

namespace CrossfireCore.Managers.QuestManagement
{
    public class Quest
    {
        public UInt32 QuestID { get; set; }
        public UInt32 ParentID { get; set; }
        public String Title { get; set; }
        public String Step { get; set; }
        public Int32 Face { get; set; }
        public Byte Replay { get; set; }
        public Byte End { get; set; }
    }

    /// <summary>
    /// The player's quests from addquest and updquest.
    /// </summary>
    public class QuestManager : DataListManager<Quest>
    {
        public QuestManager(SocketConnection Connection, MessageBuilder Builder, MessageHandler Handler)
            : base(Connection, Builder, Handler)
        {
            Handler.BeginAddQuest += (s, e) => OnDataChanged(DataModificationTypes.BeginUpdate, null);
            Handler.AddQuest += (s, e) => AddData(new Quest()
            {
                QuestID = e.Code,
                ParentID = e.Parent,
                Title = e.Title,
                Step = e.Step,
                Face = e.Face,
                Replay = e.Replay,
                End = e.End,
            });
            Handler.EndAddQuest += (s, e) => OnDataChanged(DataModificationTypes.EndUpdate, null);
            Handler.UpdateQuest += Handler_UpdateQuest;
        }

        private void Handler_UpdateQuest(Object sender, MessageHandler.UpdateQuestEventArgs e)
        {
            // The lookup is by QuestID, which holds the message's Code; an update for a code not
            // in the list is dropped, so it never creates a quest.
            var quest = DataList.FirstOrDefault(x => x.QuestID == e.Code);
            if (quest == null)
            {
                return;
            }

            quest.End = e.End;
            quest.Step = e.Step;
            // Names just the two properties that changed, so listeners can tell a step or end
            // change from a full replacement.
            OnDataChanged(DataModificationTypes.Update, quest, new[] { nameof(Quest.End), nameof(Quest.Step) });
        }
    }
}
