// Replacement for Meebey.SmartIrc4net (not served here): an IRC client over TCP (RFC 1459/2812)
// with only the members the IRC panel calls. Listen() blocks and raises the events on its thread.
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace Meebey.SmartIrc4net
{
    public class IrcClient
    {
        private TcpClient _tcpClient;
        private StreamReader _reader;
        private StreamWriter _writer;
        private readonly object _writeLock = new object();

        /// <summary>
        /// Lines are sent at once, so no idle worker runs; the value is only kept.
        /// </summary>
        public int IdleWorkerInterval { get; set; }
        public bool IsConnected { get; private set; }
        public string Nickname { get; private set; }

        public event EventHandler OnConnected;
        public event EventHandler OnRegistered;
        public event EventHandler OnDisconnected;
        public event EventHandler<JoinEventArgs> OnJoin;
        public event EventHandler<PartEventArgs> OnPart;
        public event EventHandler<KickEventArgs> OnKick;
        public event EventHandler<NamesEventArgs> OnNames;
        public event EventHandler<NickChangeEventArgs> OnNickChange;
        public event EventHandler<ErrorEventArgs> OnError;
        public event EventHandler<IrcEventArgs> OnQueryMessage;
        public event EventHandler<IrcEventArgs> OnQueryNotice;
        public event EventHandler<IrcEventArgs> OnChannelMessage;
        public event EventHandler<IrcEventArgs> OnChannelNotice;
        public event EventHandler<ActionEventArgs> OnQueryAction;
        public event EventHandler<ActionEventArgs> OnChannelAction;
        public event EventHandler<MotdEventArgs> OnMotd;
        public event EventHandler<TopicEventArgs> OnTopic;
        public event EventHandler<TopicChangeEventArgs> OnTopicChange;

        public void Connect(string address, int port)
        {
            try
            {
                _tcpClient = new TcpClient(address, port);
            }
            catch (SocketException e)
            {
                throw new ConnectionException("Could not connect to " + address + ":" + port + ": " + e.Message, e);
            }

            NetworkStream stream = _tcpClient.GetStream();
            _reader = new StreamReader(stream, new UTF8Encoding(false));
            _writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
            IsConnected = true;
            OnConnected?.Invoke(this, EventArgs.Empty);
        }

        public void Disconnect()
        {
            IsConnected = false;
            _tcpClient.Close();
            OnDisconnected?.Invoke(this, EventArgs.Empty);
        }

        public void Login(string nick, string realname)
        {
            Nickname = nick;
            WriteLine("NICK " + nick);
            WriteLine("USER " + nick + " 0 * :" + realname);
        }

        /// <summary>
        /// Reads and handles lines until the server closes the connection.
        /// </summary>
        public void Listen()
        {
            string line;
            while ((line = Read()) != null)
            {
                Handle(line);
            }
        }

        public void RfcJoin(string channel) => WriteLine("JOIN " + channel);

        public void RfcNick(string newNickname) => WriteLine("NICK " + newNickname);

        /// <summary>
        /// The priority is ignored and the line is written at once, unlike SmartIrc4net, which
        /// queues outgoing lines by priority before sending them.
        /// </summary>
        public void RfcQuit(Priority priority) => WriteLine("QUIT");

        public void RfcQuit(string quitMessage, Priority priority) => WriteLine("QUIT :" + quitMessage);

        /// <summary>
        /// The send type is ignored and every call sends a plain PRIVMSG, unlike SmartIrc4net,
        /// which sends a NOTICE or wraps the text as a CTCP ACTION when the type asks for it.
        /// </summary>
        public void SendMessage(SendType type, string destination, string message) => WriteLine("PRIVMSG " + destination + " :" + message);

        private string Read()
        {
            try
            {
                return _reader.ReadLine();
            }
            catch (IOException e)
            {
                throw Lost(e);
            }
        }

        private void WriteLine(string line)
        {
            try
            {
                lock (_writeLock)
                {
                    _writer.WriteLine(line);
                }
            }
            catch (IOException e)
            {
                throw Lost(e);
            }
        }

        private ConnectionException Lost(IOException e)
        {
            if (IsConnected)
            {
                Disconnect();
            }
            return new ConnectionException("Connection lost: " + e.Message, e);
        }

        /// <summary>
        /// Splits "[:prefix] COMMAND params [:trailing]" and raises the matching event.
        /// </summary>
        private void Handle(string line)
        {
            string prefix = "";
            if (line.StartsWith(":"))
            {
                int space = line.IndexOf(' ');
                prefix = line.Substring(1, space - 1);
                line = line.Substring(space + 1);
            }

            int colon = line.IndexOf(" :");
            string[] words = (colon < 0 ? line : line.Substring(0, colon)).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string[] p = colon < 0 ? words.Skip(1).ToArray() : words.Skip(1).Concat(new[] { line.Substring(colon + 2) }).ToArray();
            string command = words[0];
            string nick = prefix.Split('!')[0];
            string text = p.Length > 0 ? p[p.Length - 1] : "";
            string target = p.Length > 0 ? p[0] : "";
            bool isChannel = target.Length > 0 && "#&+!".IndexOf(target[0]) >= 0;
            IrcMessageData data = new IrcMessageData { Nick = nick, Channel = isChannel ? target : null, Message = text };

            switch (command)
            {
                case "PING":
                    WriteLine("PONG :" + text);
                    break;
                case "001":
                    Nickname = target;
                    OnRegistered?.Invoke(this, EventArgs.Empty);
                    break;
                case "332":
                    data.Channel = p[1];
                    OnTopic?.Invoke(this, new TopicEventArgs { Data = data, Topic = text });
                    break;
                case "353":
                    data.Channel = p[2];
                    OnNames?.Invoke(this, new NamesEventArgs { Data = data, UserList = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(n => n.TrimStart('~', '&', '@', '%', '+')).ToArray() });
                    break;
                case "372":
                case "375":
                case "376":
                    OnMotd?.Invoke(this, new MotdEventArgs { Data = data, MotdMessage = text });
                    break;
                case "ERROR":
                    OnError?.Invoke(this, new ErrorEventArgs { Data = data, ErrorMessage = text });
                    break;
                case "JOIN":
                    OnJoin?.Invoke(this, new JoinEventArgs { Data = data, Who = nick });
                    break;
                case "PART":
                    OnPart?.Invoke(this, new PartEventArgs { Data = data, Who = nick });
                    break;
                case "KICK":
                    OnKick?.Invoke(this, new KickEventArgs { Data = data, Whom = p[1] });
                    break;
                case "NICK":
                    if (string.Equals(nick, Nickname, StringComparison.OrdinalIgnoreCase))
                    {
                        Nickname = target;
                    }
                    OnNickChange?.Invoke(this, new NickChangeEventArgs { Data = data, OldNickname = nick, NewNickname = target });
                    break;
                case "TOPIC":
                    OnTopicChange?.Invoke(this, new TopicChangeEventArgs { Data = data, NewTopic = text });
                    break;
                case "PRIVMSG":
                    if (text.StartsWith("\u0001ACTION "))
                    {
                        data.Message = text.Substring(8).TrimEnd('\x01');
                        (isChannel ? OnChannelAction : OnQueryAction)?.Invoke(this, new ActionEventArgs { Data = data });
                    }
                    else
                    {
                        (isChannel ? OnChannelMessage : OnQueryMessage)?.Invoke(this, new IrcEventArgs { Data = data });
                    }
                    break;
                case "NOTICE":
                    (isChannel ? OnChannelNotice : OnQueryNotice)?.Invoke(this, new IrcEventArgs { Data = data });
                    break;
                default:
                    // Numeric replies 400-599 are errors, such as 433 for a nickname in use.
                    if (command.Length == 3 && (command[0] == '4' || command[0] == '5') && char.IsDigit(command[1]) && char.IsDigit(command[2]))
                    {
                        // Error numerics raise OnError in this stub, unlike SmartIrc4net, which
                        // reports them through its separate OnErrorMessage event and keeps OnError
                        // for the server's ERROR command.
                        OnError?.Invoke(this, new ErrorEventArgs { Data = data, ErrorMessage = string.Join(" ", p.Skip(1)) });
                    }
                    break;
            }
        }
    }
}
