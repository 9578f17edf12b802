/*
 * Turns each addknowledge message into a Knowledge entry and appends it through AddData, which
 * raises Add; entries leave only when the base clears the list on disconnect.
 */
using CrossfireCore.ServerInterface;
using System;

namespace CrossfireCore.Managers.KnowledgeManagement
{
    public class Knowledge
    {
        public UInt32 KnowledgeID { get; set; }
        public String Type { get; set; }
        public String Title { get; set; }
        public Int32 Face { get; set; }
    }

    /// <summary>
    /// What the player knows, from addknowledge.
    /// </summary>
    public class KnowledgeManager : DataListManager<Knowledge>
    {
        public KnowledgeManager(SocketConnection Connection, MessageBuilder Builder, MessageHandler Handler)
            : base(Connection, Builder, Handler)
        {
            // No lookup by code is made, so a code sent twice is listed twice.
            Handler.AddKnowledge += (s, e) => AddData(new Knowledge()
            {
                KnowledgeID = e.Code,
                Type = e.Type,
                Title = e.Title,
                Face = e.Face,
            });
        }
    }
}
