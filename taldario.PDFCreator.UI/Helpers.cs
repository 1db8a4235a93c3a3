using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using CommonServiceLocator;
using Prism.Events;
using Prism.Ioc;
using SimpleInjector;
using SystemInterface.Diagnostics;
using SystemInterface.IO;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Controller;
using taldario.PDFCreator.Core.ServiceLocator;
using taldario.PDFCreator.Core.Services;
using taldario.PDFCreator.UI.Presentation.Help;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.Utilities.Tokens;
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.Helper
{
    public interface ISettingsChanged
    {
        void TakeSettingsSnapshot();
        bool HaveChanged();
    }

    public interface IOpenFileInteractionHelper
    {
        /// <summary>
        /// The file the user chose, or null.
        /// </summary>
        string StartOpenFileInteraction(string title, string filter);
    }

    public class OpenFileInteractionHelper : IOpenFileInteractionHelper
    {
        public string StartOpenFileInteraction(string title, string filter)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Title = title, Filter = filter };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }

    /// <summary>
    /// Mounts a view's view model while the view is loaded.
    /// </summary>
    public static class TransposerHelper
    {
        public static void Register(FrameworkElement view, object viewModel)
        {
            view.Loaded += async (sender, args) =>
            {
                (viewModel as IMountable)?.MountView();
                if (viewModel is IMountableAsync mountableAsync)
                    await mountableAsync.MountViewAsync();
            };
            view.Unloaded += async (sender, args) =>
            {
                (viewModel as IMountable)?.UnmountView();
                if (viewModel is IMountableAsync mountableAsync)
                    await mountableAsync.UnmountViewAsync();
            };
        }
    }

    /// <summary>
    /// The edition of the program: the server edition, which has every feature.
    /// </summary>
    public class EditionHelper
    {
    }

    public static class CollectionExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items)
        {
            return new ObservableCollection<T>(items);
        }
    }
}

namespace taldario.PDFCreator.UI.Presentation.Wrapper
{
    /// <summary>
    /// The dispatcher of the window's thread, set by the thread that shows the window; before that
    /// the dispatcher of the application, or of the thread that created it when there is none.
    /// </summary>
    public class DispatcherWrapper : IDispatcher
    {
        private readonly Dispatcher _dispatcher = Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;

        public static Dispatcher WindowDispatcher { get; set; }

        public void BeginInvoke(Action action)
        {
            (WindowDispatcher ?? _dispatcher).BeginInvoke(action);
        }
    }

    public class DispatcherFactory : IDispatcherFactory
    {
        public IDispatcher CreateDispatcher() => new DispatcherWrapper();
    }
}

namespace taldario.PDFCreator.UI.Presentation.Help
{
    public enum HelpTopic
    {
        General,
        ApplicationSettingsGeneralTab,
        ApplicationSettingsTitleReplacementTab,
        ApplicationSettingsLicenseTab,
        PerformanceTest
    }

    public static class HelpProvider
    {
        public static readonly DependencyProperty HelpTopicProperty =
            DependencyProperty.RegisterAttached("HelpTopic", typeof(HelpTopic), typeof(HelpProvider), new FrameworkPropertyMetadata(HelpTopic.General, FrameworkPropertyMetadataOptions.Inherits));

        public static HelpTopic GetHelpTopic(DependencyObject element) => (HelpTopic)element.GetValue(HelpTopicProperty);
        public static void SetHelpTopic(DependencyObject element, HelpTopic value) => element.SetValue(HelpTopicProperty, value);
    }

    public interface IUserGuideHelper
    {
        void ShowHelp(HelpTopic topic);
    }

    /// <summary>
    /// The user guide of the program's language: UserGuide\PDFCreator_english.chm beside it.
    /// </summary>
    public class UserGuideHelper : IUserGuideHelper
    {
        private readonly Utilities.UserGuide.IUserGuideLauncher _userGuideLauncher;
        private readonly Utilities.IAssemblyHelper _assemblyHelper;

        public UserGuideHelper(Utilities.UserGuide.IUserGuideLauncher userGuideLauncher, Utilities.IAssemblyHelper assemblyHelper)
        {
            _userGuideLauncher = userGuideLauncher;
            _assemblyHelper = assemblyHelper;
        }

        public void UpdateLanguage()
        {
            _userGuideLauncher.SetUserGuide(Path.Combine(_assemblyHelper.GetAssemblyDirectory(), "UserGuide", "PDFCreator_english.chm"));
        }

        public void ShowHelp(HelpTopic topic) => _userGuideLauncher.ShowHelp(topic);
    }

    /// <summary>
    /// F1 in any window opens the help of the topic set on the focused element or its parents.
    /// </summary>
    public class HelpCommandHandler
    {
        private static bool _registered;
        private readonly IUserGuideHelper _userGuideHelper;

        public HelpCommandHandler(IUserGuideHelper userGuideHelper)
        {
            _userGuideHelper = userGuideHelper;
        }

        public void RegisterHelpCommandBinding()
        {
            if (_registered)
                return;
            _registered = true;
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(ApplicationCommands.Help,
                (sender, args) => _userGuideHelper.ShowHelp(args.OriginalSource is DependencyObject source ? HelpProvider.GetHelpTopic(source) : HelpTopic.General)));
        }
    }
}

namespace taldario.PDFCreator.UI.Presentation.Events
{
    public class SetProfileTabHelpTopicEvent : PubSubEvent<HelpTopic>
    {
    }

    public class RefreshHistoryRequestedEvent : PubSubEvent
    {
    }
}

namespace taldario.PDFCreator.UI.Presentation.Helper.Tokens
{
    public interface ITokenHelper
    {
        TokenReplacer TokenReplacerWithPlaceHolders { get; }
    }

    public class TokenPlaceHoldersTranslation : ITranslatable
    {
        public string TitleOfThePrintJob { get; private set; } = "Title of the print job";
    }

    /// <summary>
    /// A token replacer with example values, to show what a template gives.
    /// </summary>
    public class TokenHelper : ITokenHelper
    {
        private TokenPlaceHoldersTranslation _translation = new TokenPlaceHoldersTranslation();

        public TokenHelper(ITranslationUpdater translationUpdater)
        {
            translationUpdater.RegisterAndSetTranslation(f => _translation = f.UpdateOrCreateTranslation(_translation));
        }

        public TokenReplacer TokenReplacerWithPlaceHolders => CreateTokenReplacerWithPlaceHolders();

        protected virtual TokenReplacer CreateTokenReplacerWithPlaceHolders() => CreateTokenReplacerWithPlaceHoldersBase();

        protected TokenReplacer CreateTokenReplacerWithPlaceHoldersBase()
        {
            var tokenReplacer = new TokenReplacer();
            tokenReplacer.AddToken("Title", _translation.TitleOfThePrintJob);
            tokenReplacer.AddToken("Author", Environment.UserName);
            tokenReplacer.AddToken("PrintJobAuthor", Environment.UserName);
            tokenReplacer.AddToken("ClientComputer", Environment.MachineName);
            tokenReplacer.AddToken("PrinterName", "PDFCreator Server");
            tokenReplacer.AddToken("DateTime", DateTime.Now.ToString("yyyyMMddHHmmss"));
            return tokenReplacer;
        }
    }
}

namespace taldario.PDFCreator.UI.Presentation.Helper.TestPage
{
    /// <summary>
    /// Writes the test page into a new folder of the spool folder, prints it with the queue and
    /// cleans up; the output folder is opened when asked.
    /// </summary>
    public abstract class TestPageHelperBase : ITestPageHelper
    {
        private readonly ITestPageCreator _testPageCreator;
        private readonly IDirectory _directory;
        private readonly IProcess _process;

        protected TestPageHelperBase(ITestPageCreator testPageCreator, IDirectory directory, IProcess process)
        {
            _testPageCreator = testPageCreator;
            _directory = directory;
            _process = process;
        }

        public void CreateAndPrintTestPage(ConversionProfile profile, bool openOutputFolder)
        {
            var folder = Path.Combine(GetSpoolFolder(), Guid.NewGuid().ToString("N"));
            _directory.CreateDirectory(folder);
            var infFile = _testPageCreator.CreateTestPage(folder, "PDFCreator Server");
            PrintTestPage(infFile, profile);
            if (openOutputFolder && _directory.Exists(profile.TargetDirectory))
                _process.Start(profile.TargetDirectory);
            CleanUp(folder);
        }

        protected abstract string GetSpoolFolder();
        protected abstract void PrintTestPage(string infFilePath, ConversionProfile queue = null);
        protected abstract void CleanUp(string tempFolderPath);
    }
}

namespace taldario.PDFCreator.UI.Presentation.WorkflowQuery
{
    public class InteractiveWorkflowTranslation : ITranslatable
    {
        public string Error { get; private set; } = "Error";
        public string AnErrorOccured { get; private set; } = "An error occurred:";
    }
}

namespace taldario.PDFCreator.UI.Presentation.Workflow
{
    public interface IWpfTopMostHelper
    {
        void ShowDialogTopMost(Window window, bool activate);
        void MakeTopMostWindow(Window window, bool activate);
    }

    /// <summary>
    /// Brings a window in front of all others for a moment, so it is not hidden behind them.
    /// </summary>
    public class WpfTopMostHelper : IWpfTopMostHelper
    {
        public void ShowDialogTopMost(Window window, bool activate)
        {
            window.Loaded += (sender, args) => MakeTopMostWindow(window, activate);
            window.ShowDialog();
        }

        public void MakeTopMostWindow(Window window, bool activate)
        {
            window.Topmost = true;
            if (activate)
                window.Activate();
            window.Topmost = false;
        }
    }
}

namespace taldario.PDFCreator.Core.Services.Translation
{
    /// <summary>
    /// Keeps the language of the GUI; the English texts are built into the translations.
    /// </summary>
    public class BaseTranslationHelper
    {
        public string CurrentLanguage { get; private set; }

        public void InitTranslator(string language)
        {
            CurrentLanguage = string.IsNullOrWhiteSpace(language) ? "en" : language;
        }
    }

    public class ErrorCodesTranslation : ITranslatable
    {
        public string UnknownError { get; private set; } = "Unknown error";
        public string ConversionFailed { get; private set; } = "The conversion failed.";
        public string FurtherQueueMissing { get; private set; } = "The queue to forward to does not exist.";
        public string NoTargetDirectory { get; private set; } = "The queue has no target folder.";
        public string NoFileNameTemplate { get; private set; } = "The queue has no file name template.";
    }

    /// <summary>
    /// The text of the error codes of an action result.
    /// </summary>
    public class ErrorCodeInterpreter
    {
        private readonly ErrorCodesTranslation _translation;

        public ErrorCodeInterpreter(ITranslationFactory translationFactory)
        {
            _translation = translationFactory.CreateTranslation<ErrorCodesTranslation>();
        }

        public string GetErrorText(ActionResult actionResult, bool withNumber, string indent, string header)
        {
            var lines = actionResult.Select(code => indent + (withNumber ? code + ": " : "") + GetErrorText(code));
            return string.Join(Environment.NewLine, new[] { header }.Concat(lines));
        }

        private string GetErrorText(int errorCode)
        {
            switch (errorCode)
            {
                case PDFCreatorServer.Service.ServiceCore.Factories.ErrorCodes.ConversionFailed: return _translation.ConversionFailed;
                case PDFCreatorServer.Service.ServiceCore.Factories.ErrorCodes.FurtherQueueMissing: return _translation.FurtherQueueMissing;
                case (int)UI.Presentation.NavigationChecks.ProfileErrorCode.NoTargetDirectory: return _translation.NoTargetDirectory;
                case (int)UI.Presentation.NavigationChecks.ProfileErrorCode.NoFileNameTemplate: return _translation.NoFileNameTemplate;
                default: return _translation.UnknownError;
            }
        }
    }
}

namespace taldario.PDFCreator.Core.Services
{
    /// <summary>
    /// Commands come from the container, so each has its services.
    /// </summary>
    public class CommandLocator : ICommandLocator
    {
        private readonly Container _container;

        public CommandLocator(Container container)
        {
            _container = container;
        }

        public T GetCommand<T>() where T : class, ICommand
        {
            return _container.GetInstance<T>();
        }
    }
}

namespace taldario.PDFCreator.Core.ServiceLocator
{
    /// <summary>
    /// Gives out the instances of the container to views that are not created by it.
    /// </summary>
    public class WhitelistedServiceLocator : IWhitelistedServiceLocator
    {
        private readonly Container _container;

        public WhitelistedServiceLocator(Container container)
        {
            _container = container;
        }

        public T GetInstance<T>() where T : class => _container.GetInstance<T>();
    }
}

namespace taldario.PDFCreator.UI.PrismHelper.Prism.SimpleInjector
{
    using global::SimpleInjector;

    /// <summary>
    /// Prism's container is the program's SimpleInjector container.
    /// </summary>
    public class SimpleInjectorContainerExtension : IContainerExtension
    {
        private readonly Container _container;

        public SimpleInjectorContainerExtension(Container container)
        {
            _container = container;
        }

        public object Resolve(Type type) => _container.GetInstance(type);

        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            _container.RegisterInstance(type, instance);
            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            _container.RegisterSingleton(from, to);
            return this;
        }

        /// <summary>
        /// A view for navigation under its name.
        /// </summary>
        public IContainerRegistry Register(Type from, Type to, string name)
        {
            global::Prism.Regions.RegionNavigationContentLoader.NavigationTargets[name] = to;
            if (!IsRegistered(to))
                _container.Register(to);
            return this;
        }

        public bool IsRegistered(Type type) => _container.GetCurrentRegistrations().Any(r => r.ServiceType == type);

        public void FinalizeExtension()
        {
        }
    }

    public class SimpleInjectorServiceLocator : ServiceLocatorImplBase
    {
        private readonly Container _container;

        public SimpleInjectorServiceLocator(Container container)
        {
            _container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key) => _container.GetInstance(serviceType);

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => _container.GetAllInstances(serviceType);
    }
}

namespace taldario.PDFCreator.UI.Presentation.Helper
{
    /// <summary>
    /// Looks for a new version as often as the settings say.
    /// </summary>
    public interface IUpdateHelper
    {
        System.Threading.Tasks.Task UpdateCheckAsync(bool updateSettings);
    }
}

namespace taldario.PDFCreator.ErrorReport
{
    using taldario.PDFCreator.Core.Services.Logging;
    using taldario.PDFCreator.Utilities;

    /// <summary>
    /// Shows an error that the program did not handle, with the last log lines, and sends it as
    /// an error report when the user agrees.
    /// </summary>
    public class ErrorReportHelper
    {
        private readonly InMemoryLogger _inMemoryLogger;
        private readonly IAssemblyHelper _assemblyHelper;
        private readonly ErrorHelper _errorHelper;

        public ErrorReportHelper(InMemoryLogger inMemoryLogger, IAssemblyHelper assemblyHelper, ErrorHelper errorHelper)
        {
            _inMemoryLogger = inMemoryLogger;
            _assemblyHelper = assemblyHelper;
            _errorHelper = errorHelper;
        }

        public Sentry.SentryEvent BuildReport(Exception exception)
        {
            return _errorHelper.BuildReport(exception, new Dictionary<string, string>
            {
                ["log"] = string.Join(Environment.NewLine, _inMemoryLogger.GetLogs()),
                ["directory"] = _assemblyHelper.GetAssemblyDirectory()
            });
        }

        public void ShowErrorReport(Exception exception)
        {
            var report = BuildReport(exception);
            var answer = MessageBox.Show(_errorHelper.ComposeErrorText(report) + Environment.NewLine + "Send this error report?",
                _errorHelper.ApplicationName, MessageBoxButton.YesNo, MessageBoxImage.Error);
            if (answer == MessageBoxResult.Yes)
                using (var client = _errorHelper.BuildSentryClient())
                {
                    client.CaptureEvent(report);
                    client.FlushAsync(TimeSpan.FromSeconds(10)).Wait();
                }
        }
    }
}

namespace taldario.PDFCreator.Utilities.UserGuide
{
    public interface IUserGuideLauncher
    {
        void SetUserGuide(string userGuidePath);
        void ShowHelp(HelpTopic topic);
    }
}

namespace taldario.PDFCreatorServer.Service.ServiceCore.Assistant
{
    /// <summary>
    /// Opens the server's user guide (a compiled help file) at the page of a topic.
    /// </summary>
    public class ServerUserGuideLauncher : taldario.PDFCreator.Utilities.UserGuide.IUserGuideLauncher
    {
        private string _userGuidePath;

        public void SetUserGuide(string userGuidePath)
        {
            _userGuidePath = userGuidePath;
        }

        public void ShowHelp(HelpTopic topic)
        {
            if (File.Exists(_userGuidePath))
                System.Diagnostics.Process.Start("hh.exe", "\"" + _userGuidePath + "::/" + topic + ".html\"");
        }
    }
}

namespace taldario.PDFCreator.Utilities.Process
{
    /// <summary>
    /// Starts programs; registered for the tools, nothing asks it yet.
    /// </summary>
    public interface IProcessStarter
    {
    }

    public class ProcessStarter : IProcessStarter
    {
    }

    /// <summary>
    /// Opens files with the program the system has for them; registered, nothing asks it yet.
    /// </summary>
    public interface IShellExecuteHelper
    {
    }

    public class ShellExecuteHelper : IShellExecuteHelper
    {
    }
}

namespace taldario.PDFCreator.UI.Presentation.UserControls.Misc
{
    /// <summary>
    /// The clipboard; registered for the tools, nothing asks it yet.
    /// </summary>
    public interface IClipboardService
    {
    }

    public class ClipboardService : IClipboardService
    {
    }
}

namespace taldario.PDFCreator.UI.Presentation.Helper
{
    /// <summary>
    /// The colour that marks highlighted text.
    /// </summary>
    public interface IHightlightColorRegistration
    {
        System.Windows.Media.Color HighlightColor { get; }
    }

    public class HightlightColorRegistration : IHightlightColorRegistration
    {
        public HightlightColorRegistration(System.Windows.Media.Color highlightColor)
        {
            HighlightColor = highlightColor;
        }

        public System.Windows.Media.Color HighlightColor { get; }
    }

    /// <summary>
    /// Plays the program's sounds; registered for the tools, nothing asks it yet.
    /// </summary>
    public interface ISoundPlayer
    {
    }

    public class SoundPlayer : ISoundPlayer
    {
    }
}

namespace taldario.PDFCreator.Conversion.Actions
{
    /// <summary>
    /// Runs the script of a profile; the server's queues run none, nothing asks it yet.
    /// </summary>
    public interface IScriptActionHelper
    {
    }

    /// <summary>
    /// Checks the order of a profile's actions; registered, nothing asks it yet.
    /// </summary>
    public interface IActionOrderChecker
    {
    }

    public class ActionOrderChecker : IActionOrderChecker
    {
    }
}

namespace taldario.PDFCreator.Conversion.Actions.Actions
{
    public class ScriptAction : Conversion.Actions.IScriptActionHelper
    {
    }
}

namespace taldario.PDFCreator.Core.Printing.Printer
{
    /// <summary>
    /// The names the product's printers are given; registered, nothing asks it yet.
    /// </summary>
    public interface IPDFCreatorNameProvider
    {
    }

    public class PDFCreatorNameProvider : IPDFCreatorNameProvider
    {
    }

    /// <summary>
    /// All printers of the system; registered, nothing asks it yet.
    /// </summary>
    public interface ISystemPrinterProvider
    {
    }

    public class SystemPrinterProvider : ISystemPrinterProvider
    {
    }
}
