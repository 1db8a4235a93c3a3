/*
 * Checks parts of the admin GUI against a service core, built either by GuiContext or, in one
 * test, by its own container. The parts are the test page conversion, the thread rows following
 * job events, history refresh requests passing through the dispatcher, the error tab, the settings
 * export to an ini file and the log lines in a GUI error report. Job events are raised directly on
 * ServiceClientEvents, and QueuedDispatcher shows whether work waits for the UI side. The error
 * tests share the error log folder, so they clear it before they write.
 */
using System;
using System.IO;
using System.Linq;
using CommunicationClient;
using NLog;
using Prism.Events;
using SystemInterface.Diagnostics;
using SystemInterface.IO;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreator.Conversion.Jobs.Jobs;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Controller;
using taldario.PDFCreator.Core.Services.Logging;
using taldario.PDFCreator.ErrorReport;
using taldario.PDFCreator.UI.Presentation.Events;
using taldario.PDFCreator.Utilities;
using taldario.PDFCreator.Server.GUI.Startup;
using taldario.PDFCreator.Core.SettingsManagementInterface;
using taldario.DataStorage.Storage;
using taldario.PDFCreator.Core.StartupInterface;
using taldario.PDFCreator.Server.GUI;
using taldario.PDFCreator.UI.Presentation.Helper;
using taldario.PDFCreatorServer.Service;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.UI.Presentation.Settings;
using taldario.PDFCreatorServer.Service.ServiceCore.EventHandling;
using taldario.PDFCreatorServer.Service.ServiceCore.Factories;
using taldario.PDFCreatorServer.Service.ServiceCore.Helper;
using taldario.PDFCreatorServer.Service.Settings;
using taldario.PDFCreatorServer.UI.Presentation.Helper;
using taldario.PDFCreatorServer.UI.Presentation.MainTabs.ErrorTab;
using taldario.PDFCreatorServer.UI.Presentation.Views.RunningThreads;
using Translatable;
using Xunit;

namespace PDFCreatorServer.Tests.Gui
{
    /// <summary>
    /// Test page, running threads, error reports and the settings export of the admin GUI.
    /// </summary>
    public class GuiJobsTest
    {
        /// <summary>
        /// Its Start does nothing, so whatever the test page helper starts through it is never
        /// launched.
        /// </summary>
        private class NoProcess : IProcess
        {
            public void Start(string fileName)
            {
            }
        }

        [Fact]
        public void TestPageIsConvertedIntoTheQueuesFolder()
        {
            var queue = new ConversionProfile { Name = "Test", Guid = "test", TargetDirectory = TestEnvironment.NewFolder(), FileNameTemplate = "<Title>" };
            var gui = new GuiContext(new ServerSettings { ServerAppSettings = { NumberOfThreads = 1 }, Queues = { queue } });
            // Setting TempPath to a new folder lets the test check afterwards that the helper left
            // nothing there.
            var systemHelper = new SystemHelper(new OsHelper()) { TempPath = TestEnvironment.NewFolder() };
            var helper = new ServerTestPageHelper(systemHelper, gui.Core.GetInstance<IDirectory>(), gui.Core.GetInstance<IWorkflowFactory>(), gui.Core.GetInstance<IJobInfoManager>(),
                new TestPageCreator(), gui.Core.GetInstance<IServerJobBuilder>(), new QueuedDispatcher(), new TranslationFactory(null), gui.TranslationUpdater, gui.Request, new NoProcess());

            // The asserts follow without any waiting, so the conversion must be finished when this
            // call returns.
            helper.PrintQueueSettingsTestPage(queue);

            // There must be exactly one file in the target folder, and it must begin with the PDF
            // header.
            Assert.StartsWith("%PDF", File.ReadAllText(Directory.GetFiles(queue.TargetDirectory).Single()));
            // GetFileSystemEntries throws if the helper's working folder is missing, so the folder
            // must exist and also be empty.
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(systemHelper.TempPath, "PDFCreator-Server")));
        }

        private static Job NewJob(int id)
        {
            // The id passed in becomes the Id the thread rows show for the job, which the asserts
            // on t.Id rely on.
            var jobInfo = new JobInfo { SourceFiles = { new SourceFileInfo { JobId = id } }, TotalPages = 3 };
            return new Job(jobInfo, new ConversionProfile { Name = "Queue" });
        }

        [Fact]
        public void RunningThreadsFollowTheJobsOfTheService()
        {
            var gui = new GuiContext(new ServerSettings { ServerAppSettings = { NumberOfThreads = 2 } });
            var events = new ServiceClientEvents();
            var threads = new ServerThreadStateManager(events, gui.SettingsProvider, new EventAggregator(), new QueuedDispatcher());
            // With two threads configured there are two rows, both NotStarted before any job event
            // arrives.
            Assert.Equal(2, threads.ThreadDataCollectionView.Count(t => t.Status == ThreadStatus.NotStarted));

            events.RaiseJobStarted(new InformJobArgs(new[] { NewJob(1) }));
            events.RaiseJobStarted(new InformJobArgs(new[] { NewJob(2) }));
            events.RaiseJobFinished(new InformJobArgs(new[] { NewJob(1) }));
            // Finishing job 1 leaves its row Waiting, while the row of job 2 stays Running.
            Assert.Equal(ThreadStatus.Waiting, threads.ThreadDataCollectionView.Single(t => t.Id == 1).Status);
            Assert.Equal(ThreadStatus.Running, threads.ThreadDataCollectionView.Single(t => t.Id == 2).Status);

            // The next job runs on the thread that has waited longest.
            events.RaiseJobStarted(new InformJobArgs(new[] { NewJob(3) }));
            // Job 3 takes the row that held job 1, which has waited since that job finished, and
            // this row comes first, giving ids 3 then 2.
            Assert.Equal(new[] { 3, 2 }, threads.ThreadDataCollectionView.Select(t => t.Id));
        }

        [Fact]
        public void RunningJobsOfTheLoginReplyReachTheThreadRowsFromTheStart()
        {
            TestEnvironment.Init();
            var container = ServiceBootstrapper.ConfigureContainer();
            // These are GUI-side singletons registered on top of the service core. Nothing calls
            // RunPending on the dispatcher, so the assert shows the rows change without going
            // through it.
            container.RegisterSingleton<ServerCurrentSettingsProvider>();
            container.RegisterSingleton<ISettingsChanged, ServerSettingsChanged>();
            container.RegisterSingleton<ICommunicationClientController, CommunicationClientController>();
            container.RegisterSingleton<IServerThreadStateManager, ServerThreadStateManager>();
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterInstance<taldario.PDFCreator.Conversion.Jobs.IDispatcher>(new QueuedDispatcher());
            // The GUI start's singleton initialization runs over this container before any
            // settings are loaded.
            new ServerStartupSingletonInitializer(container).Init();

            // The GUI's start loads the settings, then the link's login reply brings the running jobs.
            container.GetInstance<IServerSettingsManager>().LoadSettings();
            container.GetInstance<IServiceClientEvents>().RaiseServiceConnected(new InformJobArgs(new[] { NewJob(7) }));
            // Job 7 arrives only in the login reply, with no JobStarted event, and its row must
            // still show Running.
            Assert.Equal(ThreadStatus.Running, container.GetInstance<IServerThreadStateManager>().ThreadDataCollectionView.Single(t => t.Id == 7).Status);
        }

        [Fact]
        public void EndOfAJobAsksTheShownHistoryToRefreshOnTheWindowsThread()
        {
            var gui = new GuiContext(new ServerSettings());
            var events = new ServiceClientEvents();
            var aggregator = new EventAggregator();
            var dispatcher = new QueuedDispatcher();
            new ServerThreadStateManager(events, gui.SettingsProvider, aggregator, dispatcher);
            var refreshes = 0;
            aggregator.GetEvent<RefreshHistoryRequestedEvent>().Subscribe(() => refreshes++);

            events.RaiseJobFinished(new InformJobArgs(new[] { NewJob(1) }));
            events.RaiseJobFailed(new InformJobArgs(new[] { NewJob(2) }));
            // Both a finished and a failed job request a refresh, but only through the dispatcher:
            // none before RunPending and two after it.
            Assert.Equal(0, refreshes);
            dispatcher.RunPending();
            Assert.Equal(2, refreshes);
        }

        [Fact]
        public void ReportWrittenBeforeTheErrorTabWasShownIsListed()
        {
            var gui = new GuiContext(new ServerSettings());
            var errorLog = gui.Core.GetInstance<taldario.PDFCreatorServer.Service.ServiceCore.Wrapper.IServerFolderProvider>().ErrorLogFolder;
            Directory.CreateDirectory(errorLog);
            // Leftover reports are removed so that GetAllErrors().Single() below sees only the one
            // written here.
            foreach (var file in Directory.GetFiles(errorLog))
                File.Delete(file);
            // The GUI watches the reports from its start, as Program does.
            var errors = gui.Core.GetInstance<IErrorHandlingHelper>();
            errors.StartWatchingLogDirectory();
            var changed = new System.Threading.ManualResetEventSlim();
            // Watching starts before the report is written, and the first OnReportsChanged sets
            // the event.
            errors.OnReportsChanged += (s, e) => changed.Set();

            // The service writes a report, locked while it changes twice: the watcher leaves it.
            var errorHelper = gui.Core.GetInstance<ErrorHelper>();
            var saved = Path.Combine(TestEnvironment.NewFolder(), "saved.err");
            // The report is saved elsewhere first and its bytes are then copied in, so the write
            // into the watched folder can be held open under FileShare.None.
            errorHelper.SaveReport(errorHelper.BuildReport(new InvalidOperationException("while no screen shows")), saved);
            var report = Path.Combine(errorLog, "new.err");
            // CreateNew fails if new.err already exists, which the cleared folder rules out.
            using (var writing = new FileStream(report, FileMode.CreateNew, FileAccess.Write, FileShare.None))
            {
                var bytes = File.ReadAllBytes(saved);
                writing.Write(bytes, 0, bytes.Length);
                writing.Flush();
                System.Threading.Thread.Sleep(300);
                writing.WriteByte((byte)' ');
                writing.Flush();
                // The 3 second pause keeps the lock in place while the notifications for both
                // writes come in.
                System.Threading.Thread.Sleep(3000);
            }
            // Written, it changes again and is listed (Linux merges changes that come at once; a
            // change waits while the watcher reads the file).
            TestEnvironment.WaitFor(() =>
            {
                try
                {
                    // Each poll appends a space and so makes one more change. An IOException only
                    // means the file is busy, and WaitFor tries again on its next call.
                    File.AppendAllText(report, " ");
                }
                catch (IOException)
                {
                }
                return changed.IsSet;
            });
            // The one listed report is the copied one, read back with its message.
            Assert.Contains("while no screen shows", errorHelper.ComposeErrorText(errors.GetAllErrors().Single()));
        }

        [Fact]
        public void ErrorTabListsTheReportsAndClearsTheSelectedOne()
        {
            var gui = new GuiContext(new ServerSettings());
            var errors = gui.Core.GetInstance<IErrorHandlingHelper>();
            var errorLog = gui.Core.GetInstance<taldario.PDFCreatorServer.Service.ServiceCore.Wrapper.IServerFolderProvider>().ErrorLogFolder;
            // Reports of earlier tests go; on a new machine the folder is not there yet.
            Directory.CreateDirectory(errorLog);
            // As above, GetAllErrors comes before ClearReports to remove the reports of earlier
            // tests.
            errors.GetAllErrors();
            errors.ClearReports();
            errors.BuildAndSaveReport(new InvalidOperationException("first"));
            errors.BuildAndSaveReport(new ArgumentException("second"));
            var errorHelper = gui.Core.GetInstance<ErrorHelper>();
            // The GUI's helper reads what the service's helper saved.
            var guiErrors = taldario.PDFCreatorServer.Service.ServiceBootstrapper.ConfigureContainer().GetInstance<IErrorHandlingHelper>();
            var dispatcher = new QueuedDispatcher();
            var tab = new ErrorTabViewModel(guiErrors, dispatcher, gui.TranslationUpdater, errorHelper);
            // The tab is checked only after the queued work has run.
            dispatcher.RunPending();

            Assert.Equal(2, tab.Errors.Count);
            // The message of the report selected at first must appear in the composed text.
            Assert.Contains(tab.SelectedItem.Message.Formatted, tab.ComposeErrorText);
            // Clearing the selected report removes it from both the list and the folder, so 2
            // reports become 1.
            tab.ClearSelectedCommand.Execute(tab.SelectedItem);
            dispatcher.RunPending();
            Assert.Single(tab.Errors);
            Assert.Single(Directory.GetFiles(errorLog));
            // ClearCommand takes no parameter and removes every report left, files included.
            tab.ClearCommand.Execute(null);
            dispatcher.RunPending();
            Assert.Empty(tab.Errors);
            Assert.Empty(Directory.GetFiles(errorLog));
        }

        [Fact]
        public void ExportWritesTheRegistrySettingsIntoAnIniFile()
        {
            var gui = new GuiContext(new ServerSettings());
            // The settings are loaded so the export has values to write.
            gui.Core.GetInstance<taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling.IServerSettingsManager>().LoadSettings();
            // A fresh folder ensures the one matching ini file is the one from this run.
            var export = new ExportSettingsAppStart(new DataStorageFactory(), gui.Core.GetInstance<IInstallationPathProvider>()) { ExportSettingsPath = TestEnvironment.NewFolder() };

            Assert.Equal(ExitCode.Ok, export.Run().Result);
            // Single fails if no backup file or more than one matches the pattern.
            var ini = Directory.GetFiles(export.ExportSettingsPath, "settings_backup-*.ini").Single();
            var exported = new ServerSettings();
            exported.LoadData(new IniStorage(ini));
            // The queues are compared by Guid, in order, between the loaded settings and the ini
            // file read back.
            Assert.Equal(gui.SettingsProvider.Settings.Queues.Select(q => q.Guid), exported.Queues.Select(q => q.Guid));

            // A path below the folder that does not exist must give DirectoryNotFound.
            export.ExportSettingsPath = Path.Combine(export.ExportSettingsPath, "missing");
            Assert.Equal(ExitCode.DirectoryNotFound, export.Run().Result);
        }

        [Fact]
        public void ErrorReportOfTheGuiCarriesTheLastLogLines()
        {
            // The logger is set to Debug level, so the Info lines below get logged.
            LoggingHelper.InitFileLogger("PDFCreatorServerTests", taldario.PDFCreator.Conversion.Settings.Enums.LoggingLevel.Debug, Path.Combine(TestEnvironment.NewFolder(), "gui.log"));
            // Only the last 2 lines are kept: after "one", "two" and "three" it holds "two" and
            // "three", which the count and the asserts below check.
            var logger = new InMemoryLogger(2);
            logger.Register();
            var log = LogManager.GetLogger("Gui");
            log.Info("one");
            log.Info("two");
            log.Info("three");
            Assert.Equal(2, logger.GetLogs().Count);

            var errorHelper = new ErrorHelper("PDFCreator Server", "GUI", new Version(1, 0), "");
            var report = new ErrorReportHelper(logger, new AssemblyHelper(typeof(GuiJobsTest).Assembly), errorHelper).BuildReport(new InvalidOperationException("x"));
            // The report's log entry carries only the kept lines, so "one" has already been
            // dropped.
            Assert.Contains("three", report.Extra["log"].ToString());
            Assert.DoesNotContain("one", report.Extra["log"].ToString());
        }
    }
}
