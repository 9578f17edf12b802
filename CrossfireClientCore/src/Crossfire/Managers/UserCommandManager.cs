/*
 * Splits a typed line at ';' into separate commands. OnUserCommand subscribers may cancel each
 * one; a command that is not cancelled runs through a handler registered with
 * RegisterLocalCommand, or else goes to the server through Builder.SendNewCommand. The id returned
 * for a sent command stays in a waiting set until the CompletedCommand event removes it or
 * ClearData empties the set, and WaitingForCommand reports whether an id is still there. Every
 * access to that set takes its lock.
 */
namespace Crossfire.Managers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using CrossfireCore.Managers;
    using CrossfireCore.ServerInterface;

    /// <summary>
    /// Runs what the user types: commands that panels registered run locally, anything else goes
    /// to the server as ncom with a 16-bit id that stays waiting until comc returns it.
    /// </summary>
    public class UserCommandManager : Manager
    {
        public UserCommandManager(SocketConnection Connection, MessageBuilder Builder, MessageHandler Handler)
            : base(Connection, Builder, Handler)
        {
            // Takes the completed id out of the waiting set. HashSet.Remove ignores an id that was
            // never added.
            Handler.CompletedCommand += (s, e) =>
            {
                lock (_WaitingCommands)
                {
                    _WaitingCommands.Remove(e.Packet);
                }
            };
        }

        public event EventHandler<UserCommandEventArgs> OnUserCommand;

        /// <summary>
        /// Multicast delegates: several handlers registered under one name are combined into one
        /// delegate.
        /// </summary>
        private readonly Dictionary<string, Action<string, string>> _LocalCommands = new Dictionary<string, Action<string, string>>();
        private readonly Dictionary<string, string> _LocalCommandDescriptions = new Dictionary<string, string>();
        private readonly HashSet<UInt16> _WaitingCommands = new HashSet<UInt16>();

        /// <summary>
        /// Returns copies, so a caller can enumerate them while commands are registered or removed.
        /// </summary>
        public IEnumerable<string> LocalCommands => _LocalCommands.Keys.ToList();
        public IEnumerable<KeyValuePair<string, string>> LocalCommandDescriptions => _LocalCommandDescriptions.ToList();

        /// <summary>
        /// Several handlers may share a name; each runs.
        /// </summary>
        public void RegisterLocalCommand(string Command, Action<string, string> Handler, string Description)
        {
            // handlers is null for a new name, and null + Handler is just Handler. Registering the
            // same name again appends a handler, and the latest description replaces the earlier
            // one.
            _LocalCommands.TryGetValue(Command, out var handlers);
            _LocalCommands[Command] = handlers + Handler;
            _LocalCommandDescriptions[Command] = Description;
        }

        public void UnregisterLocalCommand(string Command)
        {
            // Removes every handler of that name at once.
            _LocalCommands.Remove(Command);
            _LocalCommandDescriptions.Remove(Command);
        }

        public bool WaitingForCommand(UInt16 CommandID)
        {
            lock (_WaitingCommands)
            {
                return _WaitingCommands.Contains(CommandID);
            }
        }

        protected override void ClearData()
        {
            lock (_WaitingCommands)
            {
                _WaitingCommands.Clear();
            }
        }

        public UInt16 SendUserCommand(string Command)
        {
            return SendUserCommand(Command, 0);
        }

        /// <summary>
        /// A call with a single int argument, such as SendUserCommand("x {0}", 5), binds to the
        /// (string, int) overload instead. The 5 then becomes the repeat count and the text is not
        /// formatted.
        /// </summary>
        public UInt16 SendUserCommand(string Format, params object[] Args)
        {
            return SendUserCommand(string.Format(Format, Args));
        }

        /// <summary>
        /// Runs each ';'-separated command; returns the id of the last one sent to the server, or
        /// 0 when none was.
        /// </summary>
        public UInt16 SendUserCommand(string Command, int Repeat)
        {
            UInt16 commandID = 0;

            // Empty pieces, such as those from ";;" or a trailing ';', are dropped.
            foreach (var text in Command.Split(';').Select(x => x.Trim()).Where(x => x.Length > 0))
            {
                // The first space splits the command word from its parameters, e.g. "cast  12"
                // gives the command "cast" and, after trimming, the parameters "12".
                var space = text.IndexOf(' ');
                var args = space < 0
                    ? new UserCommandEventArgs(text, string.Empty, Repeat)
                    : new UserCommandEventArgs(text.Substring(0, space), text.Substring(space + 1).Trim(), Repeat);

                // A subscriber can set Cancel to skip just this piece. The later steps read from
                // args, not from text.
                OnUserCommand?.Invoke(this, args);
                if (args.Cancel)
                {
                    continue;
                }

                // A local command must match the command word exactly, case included, under the
                // default dictionary comparer. A local match runs the handler and is never sent to
                // the server.
                if (_LocalCommands.TryGetValue(args.Command, out var handler))
                {
                    handler(args.Command, args.Parameters);
                    continue;
                }

                // Rebuilds the line from args, adding a space only when there are parameters. Each
                // sent id replaces commandID, so the last one is returned, e.g. "say hi; who"
                // returns the id of "who".
                commandID = Builder.SendNewCommand(args.Parameters.Length > 0 ? args.Command + " " + args.Parameters : args.Command, args.Repeat);
                lock (_WaitingCommands)
                {
                    _WaitingCommands.Add(commandID);
                }
            }

            return commandID;
        }

        /// <summary>
        /// These helpers build the command text and send it down the same path, so a subscriber or
        /// a local command with that name also receives them.
        /// </summary>
        public UInt16 SendPickup(uint PickupMode) => SendUserCommand($"pickup {PickupMode}");
        public UInt16 SendCastSpell(uint SpellTag) => SendUserCommand($"cast {SpellTag}");
        public UInt16 SendInvokeSpell(uint SpellTag) => SendUserCommand($"invoke {SpellTag}");
        public UInt16 SendInvokeSpell(uint SpellTag, string Argument) => SendUserCommand($"invoke {SpellTag} {Argument}");
        public UInt16 SendUseSkill(string Skill) => SendUserCommand($"use_skill {Skill}");
        public UInt16 SendReadySkill(string Skill) => SendUserCommand($"ready_skill {Skill}");
        public UInt16 SendApplyUnapply(string Item) => SendUserCommand($"apply -u {Item}");
        public UInt16 SendKnowledgeShow(uint KnowledgeID) => SendUserCommand($"knowledge show {KnowledgeID}");
        public UInt16 SendKnowledgeAttempt(uint KnowledgeID) => SendUserCommand($"knowledge attempt {KnowledgeID}");
    }
}
