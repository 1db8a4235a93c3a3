using System.IO;
using NLog;
using NLog.Config;
using NLog.Targets;
using taldario.PDFCreator.Conversion.Settings.Enums;

namespace taldario.PDFCreator.Core.Services.Logging
{
    /// <summary>
    /// Sets up NLog for a program of the server and changes its level later.
    /// </summary>
    public static class LoggingHelper
    {
        private static LoggingRule _rule;

        /// <summary>
        /// The log file of the program; null while the file logger is not set up.
        /// </summary>
        public static string LogFile { get; private set; }

        public static void InitEventLogLogger(string source, string logName, LoggingLevel loggingLevel)
        {
            var target = new EventLogTarget("EventLog") { Source = source, Log = logName, Layout = "${message}${onexception:${newline}${exception:format=tostring}}" };
            Init(target, ToLogLevel(loggingLevel));
        }

        public static void InitFileLogger(string appName, LoggingLevel loggingLevel, string logFile)
        {
            InitFileLogger(appName, ToLogLevel(loggingLevel), logFile);
        }

        /// <param name="logFile">Without a file name the log goes to the program's temp folder.</param>
        public static void InitFileLogger(string appName, LogLevel logLevel, string logFile)
        {
            LogFile = string.IsNullOrEmpty(logFile) ? Path.Combine(Path.GetTempPath(), appName + ".log") : logFile;
            var target = new FileTarget("File")
            {
                FileName = LogFile,
                Layout = "${date:format=yyyy-MM-dd HH\\:mm\\:ss.fff} [${level}] ${logger}: ${message}${onexception:${newline}${exception:format=tostring}}"
            };
            Init(target, logLevel);
        }

        public static void ChangeLogLevel(LoggingLevel loggingLevel)
        {
            if (_rule == null)
                return;
            _rule.SetLoggingLevels(ToLogLevel(loggingLevel), LogLevel.Fatal);
            LogManager.ReconfigExistingLoggers();
        }

        private static void Init(Target target, LogLevel level)
        {
            var config = new LoggingConfiguration();
            config.AddTarget(target);
            _rule = new LoggingRule("*", level, LogLevel.Fatal, target);
            config.LoggingRules.Add(_rule);
            LogManager.Configuration = config;
        }

        private static LogLevel ToLogLevel(LoggingLevel loggingLevel)
        {
            return LogLevel.FromString(loggingLevel.ToString());
        }
    }
}
