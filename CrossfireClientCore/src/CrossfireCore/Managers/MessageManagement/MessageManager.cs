/*
 * Collects the server's text messages and the client's own notices into one Message event that
 * carries text, type, subtype and colour. The handler's drawextinfo and drawinfo events and
 * AddClientMessage all go through AddMessage. Drawinfo lines have no type of their own, so they
 * become Misc with subtype 0, and client lines become Client in black.
 */
using CrossfireCore.ServerConfig.NewClient;
using CrossfireCore.ServerInterface;
using System;

namespace CrossfireCore.Managers.MessageManagement
{
    public class MessageInfo : EventArgs
    {
        public String Message { get; set; }
        public MsgTypes MessageType { get; set; }
        public Int32 SubType { get; set; }
        public NewDrawInfo Colour { get; set; }
    }

    /// <summary>
    /// The server's text messages (drawextinfo, and the older drawinfo as Misc) and the client's
    /// own, all raised as Message.
    /// </summary>
    public class MessageManager : Manager
    {
        public MessageManager(SocketConnection Connection, MessageBuilder Builder, MessageHandler Handler)
            : base(Connection, Builder, Handler)
        {
            // The raw numbers are cast to the enums unchecked, so an unknown value passes through
            // as an unnamed enum value.
            Handler.DrawExtInfo += (s, e) => AddMessage(e.Message, (MsgTypes)e.MessageType, e.SubType, (NewDrawInfo)e.Flags);
            Handler.DrawInfo += (s, e) => AddMessage(e.Message, MsgTypes.Misc, 0, (NewDrawInfo)e.Flags);
        }

        public event EventHandler<MessageInfo> Message;

        public void AddClientMessage(String message, MsgSubTypeClient subType = MsgSubTypeClient.Notice)
        {
            AddMessage(message, MsgTypes.Client, (Int32)subType, NewDrawInfo.Black);
        }

        private void AddMessage(String message, MsgTypes type, Int32 subType, NewDrawInfo colour)
        {
            // With no subscribers the message is dropped.
            Message?.Invoke(this, new MessageInfo() { Message = message, MessageType = type, SubType = subType, Colour = colour });
        }

        /// <summary>
        /// The subtype's name from the MsgSubType enum of the type, or its number.
        /// </summary>
        public static String GetMessageSubType(MsgTypes type, Int32 subType)
        {
            // The subtype enum is found by name in the assembly of MsgTypes, so for Client it
            // looks for MsgSubTypeClient in the namespace of MsgTypes.
            var subTypes = typeof(MsgTypes).Assembly.GetType(typeof(MsgTypes).Namespace + ".MsgSubType" + type);
            // If no such enum exists or the number is not one of its values, the number itself is
            // returned, so 7 gives "7".
            return subTypes != null && Enum.IsDefined(subTypes, subType) ? Enum.GetName(subTypes, subType) : subType.ToString();
        }
    }
}
