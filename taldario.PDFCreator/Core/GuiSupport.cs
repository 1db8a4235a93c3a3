using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using taldario.DataStorage;
using taldario.DataStorage.Storage;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.SettingsManagement.DefaultSettings;

namespace taldario.PDFCreator.Conversion.Jobs
{
    /// <summary>
    /// Runs actions on the thread the dispatcher belongs to.
    /// </summary>
    public interface IDispatcher
    {
        void BeginInvoke(Action action);
    }

    public interface IDispatcherFactory
    {
        IDispatcher CreateDispatcher();
    }

    /// <summary>
    /// The results of the checks of several parts, by name; true when every part is.
    /// </summary>
    public class ActionResultDict : Dictionary<string, ActionResult>
    {
        public static implicit operator bool(ActionResultDict result) => result != null && result.Values.All(r => r);
    }
}

namespace taldario.PDFCreator.Conversion.Jobs.Annotations
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}

namespace taldario.PDFCreator.Conversion.Settings.GroupPolicies
{
    /// <summary>
    /// Settings that an administrator fixes by group policy; none are set here.
    /// </summary>
    public interface IGpoSettings
    {
    }

    public class GpoSettingsDefaults : IGpoSettings
    {
    }
}

namespace taldario.PDFCreator.Conversion.Settings
{
    /// <summary>
    /// The program that opens an output format.
    /// </summary>
    public class DefaultViewer
    {
        public Enums.OutputFormat OutputFormat { get; set; }
        public string Path { get; set; } = "";
    }
}

namespace taldario.PDFCreator.Conversion.Actions.Actions
{
    using taldario.PDFCreator.Conversion.Jobs;

    public interface IDefaultViewerCheck
    {
        ActionResult Check(DefaultViewer defaultViewer);
    }
}

namespace taldario.PDFCreator.Conversion.ActionsInterface
{
    /// <summary>
    /// Finds the actions of a profile; the server's queues run no actions of their own.
    /// </summary>
    public interface IActionLocator
    {
    }

    public class ActionLocator : IActionLocator
    {
    }

    /// <summary>
    /// The settings a check of the current profiles looks at.
    /// </summary>
    public class CurrentCheckSettings
    {
        public CurrentCheckSettings(ObservableCollection<ConversionProfile> profiles, ObservableCollection<PrinterMapping> printerMappings, Accounts accounts)
        {
            Profiles = profiles;
            PrinterMappings = printerMappings;
            Accounts = accounts;
        }

        public ObservableCollection<ConversionProfile> Profiles { get; }
        public ObservableCollection<PrinterMapping> PrinterMappings { get; }
        public Accounts Accounts { get; }
    }
}

namespace taldario.PDFCreator.Core.Services.Macros
{
    public enum ResponseStatus
    {
        Success,
        Cancel,
        Error
    }

    public class MacroCommandIsDoneEventArgs : EventArgs
    {
        public MacroCommandIsDoneEventArgs(ResponseStatus responseStatus)
        {
            ResponseStatus = responseStatus;
        }

        public ResponseStatus ResponseStatus { get; }
    }

    /// <summary>
    /// A command that tells when it is done, for commands that run one after another.
    /// </summary>
    public interface IWaitableCommand : ICommand
    {
        event EventHandler<MacroCommandIsDoneEventArgs> IsDone;
    }
}

namespace taldario.PDFCreator.Core.Services
{
    public interface ICommandLocator
    {
        T GetCommand<T>() where T : class, ICommand;
    }
}

namespace taldario.PDFCreator.Core.SettingsManagement.SettingsLoading
{
    public interface IIniSettingsLoader
    {
        ISettings LoadIniSettings(string fileName);
    }

    /// <summary>
    /// Reads settings from an ini file into new empty settings; null when the file is missing.
    /// </summary>
    public class IniSettingsLoader : IIniSettingsLoader
    {
        private readonly IDataStorageFactory _dataStorageFactory;
        private readonly IDefaultSettingsBuilder _defaultSettingsBuilder;

        public IniSettingsLoader(IDataStorageFactory dataStorageFactory, IDefaultSettingsBuilder defaultSettingsBuilder)
        {
            _dataStorageFactory = dataStorageFactory;
            _defaultSettingsBuilder = defaultSettingsBuilder;
        }

        public ISettings LoadIniSettings(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return null;
            var settings = (ISettings)_defaultSettingsBuilder.CreateEmptySettings();
            settings.LoadData(_dataStorageFactory.BuildIniStorage(fileName));
            return settings;
        }
    }
}

namespace taldario.PDFCreator.Utilities
{
    public interface IOsHelper
    {
        bool Is64BitOperatingSystem { get; }
    }

    public class OsHelper : IOsHelper
    {
        public bool Is64BitOperatingSystem => Environment.Is64BitOperatingSystem;
    }

    /// <summary>
    /// A mutex over all sessions of the machine: Acquire takes it when no other process holds it and
    /// returns at once either way.
    /// </summary>
    public class GlobalMutex
    {
        private readonly Mutex _mutex;
        private bool _acquired;

        public GlobalMutex(string name)
        {
            _mutex = new Mutex(false, @"Global\" + name);
        }

        public void Acquire()
        {
            try
            {
                _acquired = _mutex.WaitOne(0);
            }
            catch (AbandonedMutexException)
            {
                _acquired = true;
            }
        }

        public void Release()
        {
            if (_acquired)
                _mutex.ReleaseMutex();
            _acquired = false;
        }
    }
}

namespace taldario.PDFCreator.Utilities.Threading
{
    public interface IThreadManager
    {
        void StartSynchronizedUiThread(Action action, string name);
        Task WaitForThreads();
        void Shutdown();
    }

    /// <summary>
    /// Runs each UI on a thread of its own (STA) and waits until all have ended.
    /// </summary>
    public class ThreadManager : IThreadManager
    {
        private readonly List<Thread> _threads = new List<Thread>();

        public void StartSynchronizedUiThread(Action action, string name)
        {
            var thread = new Thread(() => action()) { Name = name };
            thread.SetApartmentState(ApartmentState.STA);
            lock (_threads)
                _threads.Add(thread);
            thread.Start();
        }

        public async Task WaitForThreads()
        {
            while (true)
            {
                Thread thread;
                lock (_threads)
                {
                    thread = _threads.FirstOrDefault();
                    if (thread == null)
                        return;
                }
                await Task.Run(() => thread.Join());
                lock (_threads)
                    _threads.Remove(thread);
            }
        }

        public void Shutdown()
        {
            lock (_threads)
                _threads.Clear();
        }
    }
}

namespace taldario.PDFCreator.Core.Controller.Routing
{
    public interface IStartupAction
    {
        void Execute();
    }

    /// <summary>
    /// An action that prepares data; it runs before the main window opens.
    /// </summary>
    public interface IDataStartupAction : IStartupAction
    {
    }

    public interface IStartupRoutine
    {
        IEnumerable<IStartupAction> GetAllActions();
    }

    public class StartupRoutine : IStartupRoutine
    {
        private readonly List<IStartupAction> _actions;

        public StartupRoutine(IEnumerable<IStartupAction> actions)
        {
            _actions = actions.ToList();
        }

        public IEnumerable<IStartupAction> GetAllActions() => _actions;
    }
}

namespace taldario.PDFCreator.UI.Presentation.Routing
{
    using taldario.PDFCreator.Core.Controller.Routing;

    /// <summary>
    /// Navigates a region to a view when the main window opens; the window runs it.
    /// </summary>
    public class StartupNavigationAction : IStartupAction
    {
        public string Region { get; set; }
        public string Target { get; set; }

        public void Execute()
        {
        }
    }

    /// <summary>
    /// Selects a tab of a tab region when the main window opens; the window runs it.
    /// </summary>
    public class StartupSelectTabAction : IStartupAction
    {
        public StartupSelectTabAction(string region, string tab)
        {
            Region = region;
            Tab = tab;
        }

        public string Region { get; }
        public string Tab { get; }

        public void Execute()
        {
        }
    }
}

namespace taldario.PDFCreator.Core.StartupInterface
{
    public enum ExitCode
    {
        Ok = 0,
        Unknown = 1,
        DirectoryNotFound = 2
    }

    public interface IAppStart
    {
        Task<ExitCode> Run();
        void CheckApplicationConditions();
    }
}

namespace taldario.PDFCreator.Core.Startup
{
    using taldario.PDFCreator.Core.StartupInterface;

    public interface IAppStartResolver
    {
        T ResolveAppStart<T>() where T : IAppStart;
    }
}

namespace taldario.PDFCreator.Core.Controller
{
    public interface ITestPageHelper
    {
        void CreateAndPrintTestPage(ConversionProfile profile, bool openOutputFolder);
    }

    public interface ITestPageCreator
    {
        /// <summary>
        /// Writes the test page's PostScript and its .inf into the folder; returns the .inf.
        /// </summary>
        string CreateTestPage(string folder, string printerName);
    }

    /// <summary>
    /// The test page: a PostScript page with the product, the machine and the time, and the .inf
    /// that the port monitor would write for it.
    /// </summary>
    public class TestPageCreator : ITestPageCreator
    {
        public string CreateTestPage(string folder, string printerName)
        {
            var name = "testpage";
            var lines = new[] { "PDFCreator Server test page", "Computer: " + Environment.MachineName, "Printer: " + printerName, "Date: " + DateTime.Now };
            var postScript = "%!PS\n/Helvetica findfont 18 scalefont setfont\n" +
                             string.Concat(lines.Select((line, i) => "72 " + (720 - 30 * i) + " moveto (" + line.Replace("(", "\\(").Replace(")", "\\)") + ") show\n")) +
                             "showpage\n";
            File.WriteAllText(Path.Combine(folder, name + ".ps"), postScript);
            var inf = Path.Combine(folder, name + ".inf");
            File.WriteAllText(inf, "[0]\nFilename=" + name + ".ps\nPrinterName=" + printerName + "\nDocumentTitle=PDFCreator Server Testpage\nAuthor=" +
                                   Environment.UserName + "\nClientComputer=" + Environment.MachineName + "\nJobId=1\nJobCounter=1\nTotalPages=1\n");
            return inf;
        }
    }
}

namespace taldario.PDFCreator.Core.ServiceLocator
{
    /// <summary>
    /// Gives out the classes that views and windows may ask for without a constructor.
    /// </summary>
    public interface IWhitelistedServiceLocator
    {
        T GetInstance<T>() where T : class;
    }

    public static class RestrictedServiceLocator
    {
        public static IWhitelistedServiceLocator Current { get; set; }
    }
}
