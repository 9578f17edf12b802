/*
 * A leveled logging front end over a System.Diagnostics TraceSource. Each of the five Levels maps
 * to a TraceEventType when a message is written and to a SourceLevels value for the source's
 * switch, which decides which messages pass. The per-level methods all route through the two Log
 * overloads with event id 0.
 */
using System;
using System.Diagnostics;

namespace Common
{
    public class Logger
    {
        public enum Levels
        {
            Critical,
            Error,
            Warning,
            Info,
            Debug
        }

        /// <summary>
        /// Created once per instance; its Switch holds the filter level that LogLevel reads and
        /// writes.
        /// </summary>
        private TraceSource _logger;

        public Logger(string name, Levels initialLevel = Levels.Info)
        {
            // With the default Info level, the switch passes Critical, Error, Warning and
            // Information events and filters out Debug, which maps to Verbose.
            _logger = new TraceSource(name, GetSourceLevels(initialLevel));
        }

        /// <summary>
        /// Returns the current log level
        /// </summary>
        public Levels LogLevel
        {
            // Reads the switch back through GetLevels, which throws ArgumentOutOfRangeException
            // for any SourceLevels value outside the five it maps, such as All or Off.
            get { return GetLevels(_logger.Switch.Level); }
            set { _logger.Switch.Level = GetSourceLevels(value); }
        }

        /// <summary>
        /// Maps the level of a single message; an undefined Levels value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private TraceEventType GetTraceEventType(Levels level)
        {
            switch (level)
            {
                case Levels.Critical:
                    return TraceEventType.Critical;

                case Levels.Error:
                    return TraceEventType.Error;

                case Levels.Warning:
                    return TraceEventType.Warning;

                case Levels.Info:
                    return TraceEventType.Information;

                case Levels.Debug:
                    return TraceEventType.Verbose;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Each SourceLevels value returned here also admits every more severe event type, so
        /// Warning passes Critical, Error and Warning events.
        /// </summary>
        private SourceLevels GetSourceLevels(Levels level)
        {
            switch (level)
            {
                case Levels.Critical:
                    return SourceLevels.Critical;

                case Levels.Error:
                    return SourceLevels.Error;

                case Levels.Warning:
                    return SourceLevels.Warning;

                case Levels.Info:
                    return SourceLevels.Information;

                case Levels.Debug:
                    return SourceLevels.Verbose;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private Levels GetLevels(SourceLevels level)
        {
            switch (level)
            {
                case SourceLevels.Critical:
                    return Levels.Critical;

                case SourceLevels.Error:
                    return Levels.Error;

                case SourceLevels.Warning:
                    return Levels.Warning;

                case SourceLevels.Information:
                    return Levels.Info;

                case SourceLevels.Verbose:
                    return Levels.Debug;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void Log(Levels level, string message)
        {
            // The message is written as given, so braces in its text are not treated as format
            // items.
            _logger.TraceEvent(GetTraceEventType(level), 0, message);
        }

        public void Log(Levels level, string format, params object[] args)
        {
            // format and args are passed through to TraceEvent; nothing is formatted in this
            // class.
            _logger.TraceEvent(GetTraceEventType(level), 0, format, args);
        }

        /// <summary>
        /// A call with one string binds to this overload rather than the params one, so the message
        /// is not parsed as a format string.
        /// </summary>
        public void Critical(string message)
        {
            Log(Levels.Critical, message);
        }

        public void Critical(string format, params object[] args)
        {
            Log(Levels.Critical, format, args);
        }

        public void Error(string message)
        {
            Log(Levels.Error, message);
        }

        public void Error(string format, params object[] args)
        {
            Log(Levels.Error, format, args);
        }

        public void Warning(string message)
        {
            Log(Levels.Warning, message);
        }

        public void Warning(string format, params object[] args)
        {
            Log(Levels.Warning, format, args);
        }

        public void Info(string message)
        {
            Log(Levels.Info, message);
        }

        public void Info(string format, params object[] args)
        {
            Log(Levels.Info, format, args);
        }

        public void Debug(string message)
        {
            Log(Levels.Debug, message);
        }

        public void Debug(string format, params object[] args)
        {
            Log(Levels.Debug, format, args);
        }

    }
}
