// Replacement for Meebey.SmartIrc4net: the event data of IrcClient, members the IRC panel reads.
using System;

namespace Meebey.SmartIrc4net
{
    /// <summary>
    /// Only Message is defined here, while the library's SendType also has Action, Notice,
    /// CtcpRequest and CtcpReply.
    /// </summary>
    public enum SendType { Message }

    /// <summary>
    /// Only Medium is defined here, while the library's Priority also has levels such as Low and
    /// High.
    /// </summary>
    public enum Priority { Medium }

    public class ConnectionException : Exception
    {
        public ConnectionException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// One line from the server: who sent it, the channel it went to (null for a query) and its text.
    /// </summary>
    public class IrcMessageData
    {
        public string Nick { get; internal set; }
        public string Channel { get; internal set; }
        public string Message { get; internal set; }
    }

    public class IrcEventArgs : EventArgs
    {
        public IrcMessageData Data { get; internal set; }
    }

    public class ActionEventArgs : IrcEventArgs { }

    public class JoinEventArgs : IrcEventArgs
    {
        public string Who { get; internal set; }
    }

    public class PartEventArgs : IrcEventArgs
    {
        public string Who { get; internal set; }
    }

    public class KickEventArgs : IrcEventArgs
    {
        public string Whom { get; internal set; }
    }

    public class NamesEventArgs : IrcEventArgs
    {
        public string[] UserList { get; internal set; }
    }

    public class NickChangeEventArgs : IrcEventArgs
    {
        public string OldNickname { get; internal set; }
        public string NewNickname { get; internal set; }
    }

    public class ErrorEventArgs : IrcEventArgs
    {
        public string ErrorMessage { get; internal set; }
    }

    public class MotdEventArgs : IrcEventArgs
    {
        public string MotdMessage { get; internal set; }
    }

    public class TopicEventArgs : IrcEventArgs
    {
        public string Topic { get; internal set; }
    }

    public class TopicChangeEventArgs : IrcEventArgs
    {
        public string NewTopic { get; internal set; }
    }
}
