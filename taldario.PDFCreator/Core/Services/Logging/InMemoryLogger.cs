using System.Collections.Generic;
using System.Linq;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace taldario.PDFCreator.Core.Services.Logging
{
    /// <summary>
    /// Keeps the last log lines of the program in memory, for an error report.
    /// </summary>
    public class InMemoryLogger
    {
        private readonly int _capacity;
        private readonly Queue<string> _logs = new Queue<string>();

        public InMemoryLogger(int capacity)
        {
            _capacity = capacity;
        }

        /// <summary>
        /// From now on every log line of every level is kept, beside the targets already set up.
        /// </summary>
        public void Register()
        {
            var config = LogManager.Configuration ?? new LoggingConfiguration();
            var target = new MethodCallTarget("InMemory", (info, parameters) => Add(info));
            config.AddTarget(target);
            config.LoggingRules.Add(new LoggingRule("*", LogLevel.Trace, LogLevel.Fatal, target));
            LogManager.Configuration = config;
        }

        private void Add(LogEventInfo info)
        {
            lock (_logs)
            {
                _logs.Enqueue(info.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss") + " [" + info.Level + "] " + info.LoggerName + ": " + info.FormattedMessage);
                while (_logs.Count > _capacity)
                    _logs.Dequeue();
            }
        }

        public IList<string> GetLogs()
        {
            lock (_logs)
                return _logs.ToList();
        }
    }
}
