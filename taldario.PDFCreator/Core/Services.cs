using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using NLog;
using NLog.Config;
using NLog.Targets;
using taldario.PDFCreator.Conversion.Jobs.Jobs;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Conversion.Settings.Enums;

namespace taldario.PDFCreator.Core.Services.JobEvents
{
    public enum FailureReason
    {
        Cancel,
        Error
    }

    public interface IJobEventsHandler
    {
        void HandleJobStarted(Job job, string currentThreadName);
        void HandleJobCompleted(Job job, TimeSpan duration);
        void HandleJobFailed(Job job, TimeSpan duration, FailureReason reason);
    }
}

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

    public interface ILogCollector
    {
        /// <summary>
        /// Keeps a line that belongs to the job of the current thread, such as converter output.
        /// </summary>
        void AddLog(string message);

        /// <summary>
        /// Logs what was kept for the thread as one entry and forgets it.
        /// </summary>
        void WriteAndClearLogs(Thread thread);
    }

    public class LogCollector : ILogCollector
    {
        private readonly ConcurrentDictionary<int, StringBuilder> _logs = new ConcurrentDictionary<int, StringBuilder>();
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public void AddLog(string message)
        {
            _logs.GetOrAdd(Thread.CurrentThread.ManagedThreadId, _ => new StringBuilder()).AppendLine(message);
        }

        public void WriteAndClearLogs(Thread thread)
        {
            if (_logs.TryRemove(thread.ManagedThreadId, out var log) && log.Length > 0)
                _logger.Debug("Log of thread {0}:{1}{2}", thread.Name, Environment.NewLine, log);
        }
    }
}

namespace taldario.PDFCreator.Core.Services.Translation
{
    public class Language
    {
        public string CommonName { get; set; }
        public string NativeName { get; set; }
        public string Iso2 { get; set; }
        public CultureInfo CultureInfo { get; set; }
    }

    public interface ILanguageProvider
    {
        IEnumerable<Language> GetAvailableLanguages();
        Language FindBestLanguage(CultureInfo culture);
    }

    /// <summary>
    /// The languages the programs are written in; the best language for a culture is the one of
    /// its language, else English.
    /// </summary>
    public class LanguageProvider : ILanguageProvider
    {
        public IEnumerable<Language> GetAvailableLanguages()
        {
            return new[] { "en", "de" }.Select(iso2 =>
            {
                var culture = CultureInfo.GetCultureInfo(iso2);
                return new Language { Iso2 = iso2, CultureInfo = culture, CommonName = culture.EnglishName, NativeName = culture.NativeName };
            });
        }

        public Language FindBestLanguage(CultureInfo culture)
        {
            var languages = GetAvailableLanguages().ToList();
            return languages.FirstOrDefault(l => l.Iso2 == culture.TwoLetterISOLanguageName) ?? languages.First();
        }
    }
}

namespace taldario.PDFCreator.Core.Services
{
    public interface IPdfCreatorFolderCleanUp
    {
        /// <summary>
        /// Deletes the files and folders of the temp folder that are older than the given age.
        /// </summary>
        void CleanTempFolder(TimeSpan minAge);
    }

    public class PdfCreatorFolderCleanUp : IPdfCreatorFolderCleanUp
    {
        private readonly Conversion.Jobs.FolderProvider.ITempFolderProvider _tempFolderProvider;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public PdfCreatorFolderCleanUp(Conversion.Jobs.FolderProvider.ITempFolderProvider tempFolderProvider)
        {
            _tempFolderProvider = tempFolderProvider;
        }

        public void CleanTempFolder(TimeSpan minAge)
        {
            var folder = new DirectoryInfo(_tempFolderProvider.TempFolder);
            if (!folder.Exists)
                return;
            var limit = DateTime.Now - minAge;
            foreach (var entry in folder.GetFileSystemInfos().Where(e => e.LastWriteTime < limit))
            {
                try
                {
                    if (entry is DirectoryInfo directory)
                        directory.Delete(true);
                    else
                        entry.Delete();
                }
                catch (Exception ex)
                {
                    _logger.Warn("Could not delete {0}: {1}", entry.FullName, ex.Message);
                }
            }
        }
    }
}

namespace taldario.PDFCreator.Conversion.ActionsInterface
{
    public interface IActionOrderHelper
    {
        void CleanUpAndEnsureValidOrder(IList<ConversionProfile> profiles);
    }

    /// <summary>
    /// Keeps in each queue's action order only the known actions, each once, in the given order.
    /// </summary>
    public class ActionOrderHelper : IActionOrderHelper
    {
        private readonly IList<string> _actionTypesInOrder;

        public ActionOrderHelper(IList<string> actionTypesInOrder)
        {
            _actionTypesInOrder = actionTypesInOrder;
        }

        public void CleanUpAndEnsureValidOrder(IList<ConversionProfile> profiles)
        {
            foreach (var profile in profiles)
            {
                var order = _actionTypesInOrder.Where(profile.ActionOrder.Contains).ToList();
                profile.ActionOrder.Clear();
                foreach (var action in order)
                    profile.ActionOrder.Add(action);
            }
        }
    }
}

namespace taldario.PDFCreator.Core.SettingsManagementInterface
{
    public interface IInstallationPathProvider
    {
        string ApplicationRegistryPath { get; }
        string SettingsRegistryPath { get; }
    }

    public class LanguageChangedEventArgs : EventArgs
    {
        public LanguageChangedEventArgs(ApplicationSettings applicationSettings, IList<ConversionProfile> profiles)
        {
            ApplicationSettings = applicationSettings;
            Profiles = profiles;
        }

        public ApplicationSettings ApplicationSettings { get; }
        public IList<ConversionProfile> Profiles { get; }
    }

    public interface IApplicationLanguageProvider
    {
        string GetApplicationLanguage();
        event EventHandler<LanguageChangedEventArgs> LanguageChanged;
    }
}

namespace taldario.PDFCreator.Core.SettingsManagement.DefaultSettings
{
    public interface IDefaultSettingsBuilder
    {
        SettingsBase CreateEmptySettings();
        SettingsBase CreateDefaultSettings(string primaryPrinter, string defaultLanguage);

        /// <summary>
        /// Defaults that keep what the current settings must not lose, such as queues and printers.
        /// </summary>
        SettingsBase CreateDefaultSettings(SettingsBase currentSettings);
    }
}

namespace taldario.PDFCreator.Core.SettingsManagement.Helper
{
    public static class PathHelper
    {
        /// <summary>
        /// The 8.3 form of a path exists on Windows only; elsewhere the path stays as it is.
        /// </summary>
        public static string GetShortPathName(string path)
        {
            return path;
        }
    }
}

namespace taldario.PDFCreator.Core.StartupInterface
{
    public interface IStartupCondition
    {
        bool CanRequestUserInteraction { get; }
        StartupConditionResult Check();
    }

    public class StartupConditionResult
    {
        private StartupConditionResult(bool isSuccessful, int exitCode, string message, bool canRetry)
        {
            IsSuccessful = isSuccessful;
            ExitCode = exitCode;
            Message = message;
            CanRetry = canRetry;
        }

        public bool IsSuccessful { get; }
        public int ExitCode { get; }
        public string Message { get; }
        public bool CanRetry { get; }

        /// <summary>
        /// An error built with a message is shown to the user.
        /// </summary>
        public bool ShowMessage => !IsSuccessful && !string.IsNullOrEmpty(Message);

        public static StartupConditionResult BuildSuccess() => new StartupConditionResult(true, 0, "", false);

        public static StartupConditionResult BuildErrorWithMessage(int exitCode, string message, bool canRetry = false) =>
            new StartupConditionResult(false, exitCode, message, canRetry);
    }

    public interface ICheckAllStartupConditions
    {
        void CheckAll();
    }

    public class StartupConditionFailedException : Exception
    {
        public StartupConditionFailedException(int exitCode, string message) : base(message)
        {
            ExitCode = exitCode;
        }

        public int ExitCode { get; }
    }
}
