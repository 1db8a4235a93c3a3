/*
 * Exercises the server's settings view models and commands through one GuiContext per test, whose
 * Current settings, Request and TranslationUpdater they all share. Saving goes through a
 * PdfCreatorService built on a ServiceControllerFake, so the fake's Status decides whether a save
 * counts as made while the service runs. Tests read results back in three ways: through the
 * settings loader, through the Raised list of interactions, or through the Current settings that
 * the view models write into. Answers to dialogs are set on Request.Response before a command
 * runs, and service work meant for the window's thread goes through a QueuedDispatcher that a test
 * runs by hand.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using taldario.DataStorage.Storage;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Conversion.Settings.Enums;
using taldario.PDFCreator.Conversion.Settings.GroupPolicies;
using taldario.PDFCreator.Core.Services.Macros;
using taldario.PDFCreator.Core.SettingsManagement.DefaultSettings;
using taldario.PDFCreator.Core.SettingsManagement.SettingsLoading;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Interactions.Enums;
using taldario.PDFCreator.UI.Presentation.DesignTime;
using taldario.PDFCreator.UI.Presentation.Helper;
using taldario.PDFCreator.UI.Presentation.NavigationChecks;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings.DebugSettings;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings.TitleReplacementSettings;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings.UsageStatisticsSettings;
using taldario.PDFCreatorServer.Service.ServiceCore;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.Service.Settings;
using taldario.PDFCreatorServer.UI.Presentation;
using taldario.PDFCreatorServer.UI.Presentation.Commands;
using taldario.PDFCreatorServer.UI.Presentation.Commands.EvaluateSettingsCommands;
using taldario.PDFCreatorServer.UI.Presentation.Helper;
using taldario.PDFCreatorServer.UI.Presentation.Views.Settings;
using Xunit;

namespace PDFCreatorServer.Tests.Gui
{
    /// <summary>
    /// The server settings screens: save with the notice, the checks before the service starts,
    /// restore, queues from an ini file, threads; and the service started and stopped.
    /// </summary>
    public class ServerSettingsScreensTest
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so this context and the state
        /// below never carry over from one test to the next.
        /// </summary>
        private readonly GuiContext _gui;
        /// <summary>
        /// Built from the manager and the current settings and handed to both the save command and
        /// the tab-switch check, so both judge changes against the same pair.
        /// </summary>
        private readonly ServerSettingsChanged _settingsChanged;
        private readonly IServerSettingsManager _settingsManager;

        /// <summary>
        /// The manager comes from the context's container, so the save command and the change
        /// tracker use the instance the context holds; LoadSettings runs once before any test body.
        /// </summary>
        public ServerSettingsScreensTest()
        {
            _gui = new GuiContext(new ServerSettings());
            _settingsManager = _gui.Core.GetInstance<IServerSettingsManager>();
            _settingsChanged = new ServerSettingsChanged(_settingsManager, _gui.Current);
            _settingsManager.LoadSettings();
        }

        /// <summary>
        /// Each call wraps the given fake in a new PdfCreatorService, so only the fake's Status
        /// decides whether the save happens while the service runs; all other dependencies come
        /// from the shared context.
        /// </summary>
        private ServerSaveChangedSettingsCommand SaveCommand(ServiceControllerFake serviceController)
        {
            var service = new PdfCreatorService(serviceController, new QueuedDispatcher());
            return new ServerSaveChangedSettingsCommand(_gui.Current, _gui.SettingsProvider, _settingsChanged, _settingsManager, service, _gui.Request, _gui.TranslationUpdater);
        }

        [Fact]
        public void ChangedSettingsAreSavedWithANoticeWhileTheServiceRuns()
        {
            // Picks a thread count that differs from the current one, 2 if it is 1 and 1
            // otherwise, so the save always has a change to write.
            var threads = _gui.Current.Settings.ServerAppSettings.NumberOfThreads == 1 ? 2 : 1;
            _gui.Current.Settings.ServerAppSettings.NumberOfThreads = threads;
            SaveCommand(new ServiceControllerFake { Status = ServiceControllerStatus.Running }).Execute(null);

            // Reading through a freshly resolved loader checks that the value reached storage, not
            // just the in-memory settings.
            Assert.Equal(threads, _gui.Core.GetInstance<IServerSettingsLoader>().LoadSettings().ServerAppSettings.NumberOfThreads);
            // Single also fails if more than one interaction was raised, so a save while the
            // service runs gives exactly one message.
            Assert.IsType<MessageInteraction>(_gui.Request.Raised.Single());

            // Unchanged settings are not saved again, and with the service stopped there is no notice.
            _gui.Request.Raised.Clear();
            // Flips the count back so that this save has a change to write.
            _gui.Current.Settings.ServerAppSettings.NumberOfThreads = threads == 1 ? 2 : 1;
            SaveCommand(new ServiceControllerFake()).Execute(null);
            Assert.Empty(_gui.Request.Raised);
            // Nothing changed since the save just above, so even with the service running no
            // notice is expected.
            SaveCommand(new ServiceControllerFake { Status = ServiceControllerStatus.Running }).Execute(null);
            Assert.Empty(_gui.Request.Raised);
        }

        [Fact]
        public void ServiceIsStartedStoppedAndRestarted()
        {
            // The fake records each call it receives in Calls, which the last assertion compares
            // in order.
            var controller = new ServiceControllerFake();
            var service = new PdfCreatorService(controller, new QueuedDispatcher());
            service.Start();
            Assert.True(service.IsRunning());
            // A second Start while running must not reach the controller. Traced: Start adds
            // Start, this call adds nothing, RestartAsync adds Stop then Start, and Stop adds
            // Stop. Together with the first entry, that gives the list checked below.
            service.Start();
            // Wait blocks until the restart task finishes, so the Stop below cannot interleave
            // with it.
            service.RestartAsync().Wait();
            service.Stop();
            Assert.True(service.IsStopped());
            Assert.Equal(new[] { "Init PDFCreatorServer", "Start", "Stop", "Start", "Stop" }, controller.Calls);
        }

        [Fact]
        public void ServiceThatFailsToStartEndsInAnErrorMessage()
        {
            // The same dispatcher goes to the service and to the shell, so the test can run its
            // queued work itself.
            var dispatcher = new QueuedDispatcher();
            var service = new PdfCreatorService(new ServiceControllerFake { Fails = true }, dispatcher);
            var evaluate = new EvaluateServerStartSettingsAndNotifyUserCommand(_gui.Request, _gui.TranslationUpdater, new TabSwitchSettingsCheck(_gui.Current, _settingsChanged));
            var requirePrinter = new RequireOneValidPrinterMappingCommand(_gui.TranslationUpdater, _gui.Settings(s => s.Queues), _gui.Settings(s => s.ApplicationSettings), _gui.Request);
            // The shell gets the service built on the failing fake, while its save command uses a
            // separate fake that is stopped.
            var shell = new MainServerShellViewModel(_gui.TranslationUpdater, null, service, dispatcher, null, evaluate, SaveCommand(new ServiceControllerFake()), requirePrinter, _gui.Request);

            shell.StartServiceCommand.Execute(null);
            // The failure is shown on the window's thread.
            TestEnvironment.WaitFor(() =>
            {
                // Without running the queued work here, the message would never be raised and the
                // wait would run out.
                dispatcher.RunPending();
                return _gui.Request.Raised.Count > 0;
            });
            var message = (MessageInteraction)_gui.Request.Raised.Single();
            Assert.Equal(MessageIcon.Error, message.Icon);
            // Compares against the text that a fresh translation gives for a failed start.
            Assert.Equal(new MainServerShellTranslation().StartServiceFailed, message.Text);
        }

        /// <summary>
        /// Status starts as Cancel, so a command that never raises IsDone reads as cancelled; the
        /// value is read right after Execute, so only a completion raised during Execute is seen.
        /// </summary>
        private ResponseStatus Run(taldario.PDFCreator.Core.Services.Macros.IWaitableCommand command)
        {
            var status = ResponseStatus.Cancel;
            command.IsDone += (sender, args) => status = args.ResponseStatus;
            command.Execute(null);
            return status;
        }

        [Fact]
        public void StartOfTheServiceNeedsSavedValidSettingsAndAPrinter()
        {
            var evaluate = new EvaluateServerStartSettingsAndNotifyUserCommand(_gui.Request, _gui.TranslationUpdater, new TabSwitchSettingsCheck(_gui.Current, _settingsChanged));
            // With the loaded settings, the check passes without raising any interaction.
            Assert.Equal(ResponseStatus.Success, Run(evaluate));
            Assert.Empty(_gui.Request.Raised);

            // An empty target directory makes the selected profile fail the check, which raises a
            // warning; answering No cancels the start and Yes lets it go on.
            _gui.Current.SelectedProfile.TargetDirectory = "";
            _gui.Request.Response = MessageResponse.No;
            Assert.Equal(ResponseStatus.Cancel, Run(evaluate));
            Assert.Equal(MessageIcon.Warning, ((MessageInteraction)_gui.Request.Raised.Last()).Icon);
            _gui.Request.Response = MessageResponse.Yes;
            Assert.Equal(ResponseStatus.Success, Run(evaluate));

            var requirePrinter = new RequireOneValidPrinterMappingCommand(_gui.TranslationUpdater, _gui.Settings(s => s.Queues), _gui.Settings(s => s.ApplicationSettings), _gui.Request);
            // With no printer mappings the command reports Error; one mapping, from any printer
            // name to the first profile, is enough for Success.
            _gui.Current.PrinterMappings.Clear();
            Assert.Equal(ResponseStatus.Error, Run(requirePrinter));
            _gui.Current.PrinterMappings.Add(new PrinterMapping("Any", _gui.Current.Profiles[0].Guid));
            Assert.Equal(ResponseStatus.Success, Run(requirePrinter));
        }

        [Fact]
        public void RestoreKeepsQueuesAndPrintersAndResetsTheRest()
        {
            // The provider's settings are changed directly, and the queue Guids are captured as a
            // list, so the comparison at the end also checks their order.
            var settings = _gui.SettingsProvider.Settings;
            settings.ApplicationSettings.LoggingLevel = LoggingLevel.Trace;
            settings.ApplicationSettings.TitleReplacement.Add(new TitleReplacement { Search = "x" });
            var queues = settings.Queues.Select(q => q.Guid).ToList();
            var restore = new RestoreServerSettingsViewModel(_gui.Request, _gui.TranslationUpdater, new GpoSettingsDefaults(), _gui.SettingsProvider, _gui.Core.GetInstance<IDefaultSettingsBuilder>());

            // Answering No to the confirmation leaves the changed logging level in place.
            _gui.Request.Response = MessageResponse.No;
            restore.RestoreSettingsCommand.Execute(null);
            Assert.Equal(LoggingLevel.Trace, _gui.SettingsProvider.Settings.ApplicationSettings.LoggingLevel);
            _gui.Request.Response = MessageResponse.Yes;
            restore.RestoreSettingsCommand.Execute(null);
            // After Yes, the logging level equals the default of a new ApplicationSettings and the
            // added title replacement is gone, while the queues stay the same and in the same
            // order.
            Assert.Equal(new ApplicationSettings().LoggingLevel, _gui.SettingsProvider.Settings.ApplicationSettings.LoggingLevel);
            Assert.DoesNotContain(_gui.SettingsProvider.Settings.ApplicationSettings.TitleReplacement, r => r.Search == "x");
            Assert.Equal(queues, _gui.SettingsProvider.Settings.Queues.Select(q => q.Guid));
        }

        [Fact]
        public void SettingsTabsShowTheRestoredSettings()
        {
            // Collects every property name that the three tabs announce, in the order they arrive.
            var announced = new List<string>();
            var titleReplacements = new TitleReplacementsViewModel(_gui.TranslationUpdater, _gui.Settings(s => s.ApplicationSettings.TitleReplacement), _gui.Current);
            var debug = new DebugSettingsViewModel(_gui.TranslationUpdater, _gui.Settings(s => s.ApplicationSettings), null, _gui.Current);
            var usageStatistics = new UsageStatisticsViewModel(_gui.TranslationUpdater, _gui.Settings(s => s.ApplicationSettings.UsageStatistics), _gui.Current);
            titleReplacements.PropertyChanged += (sender, args) => announced.Add(args.PropertyName);
            debug.PropertyChanged += (sender, args) => announced.Add(args.PropertyName);
            usageStatistics.PropertyChanged += (sender, args) => announced.Add(args.PropertyName);

            new RestoreServerSettingsViewModel(_gui.Request, _gui.TranslationUpdater, new GpoSettingsDefaults(), _gui.SettingsProvider,
                _gui.Core.GetInstance<IDefaultSettingsBuilder>()).RestoreSettingsCommand.Execute(null);
            // The list must match exactly, so each tab announces its one property once and in this
            // order; any extra, missing or reordered notification fails the test.
            Assert.Equal(new[] { nameof(titleReplacements.TitleReplacements), nameof(debug.LoggingLevel), nameof(usageStatistics.Enable) }, announced);
        }

        [Fact]
        public void QueuesOfAnIniFileAreAddedWithTheirPrinters()
        {
            var ini = Path.Combine(TestEnvironment.NewFolder(), "queues.ini");
            // The file holds two queues: a new one with the Guid imported, and a copy of the first
            // existing profile.
            var exported = new ServerSettings { Queues = { new ConversionProfile { Name = "Imported", Guid = "imported" }, _gui.Current.Profiles[0].Copy() } };
            exported.ApplicationSettings.PrinterMappings.Add(new PrinterMapping("Imported Printer", "imported"));
            // Writes the settings into an ini file in a new folder through IniStorage, which the
            // IniSettingsLoader below reads back.
            exported.SaveData(new IniStorage(ini));
            var load = new LoadSpecificQueueViewModel(new IniSettingsLoader(new DataStorageFactory(), _gui.Core.GetInstance<IDefaultSettingsBuilder>()),
                new OpenFileInteractionHelper(), new DesignTimeCommandLocator(), _gui.Settings(s => s.Queues), _gui.Settings(s => s.ApplicationSettings), null, _gui.TranslationUpdater);
            var count = _gui.Current.Profiles.Count;

            // Only one profile is added although the file holds two, so the copy of an existing
            // profile adds no duplicate; the imported printer mapping points at the new queue's
            // Guid.
            load.Load(ini);
            Assert.Equal(count + 1, _gui.Current.Profiles.Count);
            Assert.Equal("imported", _gui.Current.PrinterMappings.Single(m => m.PrinterName == "Imported Printer").ProfileGuid);
        }

        [Fact]
        public void ThreadSliderRangeFollowsTheRecommendedThreads()
        {
            // The slider's range is derived from the calculator's recommendation: with 4
            // recommended, Max is 8 and the selection ends at 4.
            var recommended = new ThreadNumberCalculator().CalculateOptimalNumberOfThreads();
            var viewModel = new MultiThreadingViewModel(new ThreadNumberCalculator(), _gui.Settings(s => s.ServerAppSettings), _gui.Current, _gui.TranslationUpdater);
            Assert.Equal(recommended * 2, viewModel.Max);
            Assert.Equal(recommended, viewModel.SelectionEnd);
            // Setting the view model's value writes straight into the current ServerAppSettings.
            viewModel.NumberOfThreads = 3;
            Assert.Equal(3, _gui.Current.Settings.ServerAppSettings.NumberOfThreads);
        }
    }
}
