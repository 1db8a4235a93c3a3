/*
 * Builds the SimpleInjector containers of the server. ConfigureContainer makes a container for the
 * Windows service: it adds the shared core through RegisterServiceCore, then the startup
 * conditions, the job pipeline from the print job source through the queue manager to the worker
 * managers, and the handlers that receive job events. RegisterServiceCore takes the container and
 * an environment name, so another host can reuse it. Every registration except the conversion
 * workflow yields one instance per container, so two containers in one process share no objects.
 */
using System.Collections.Generic;
using System.Configuration;
using Microsoft.Win32;
using SimpleInjector;
using SystemInterface.IO;
using SystemInterface.Microsoft.Win32;
using SystemWrapper.IO;
using SystemWrapper.Microsoft.Win32;
using taldario.DataStorage.Storage;
using taldario.LicenseValidator.Interface;
using taldario.PDFCreatorServer.Service.ServiceCore.DirectCommunication;
using taldario.PDFCreator.Conversion.ActionsInterface;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Conversion.Jobs.FolderProvider;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreator.Core.Printing.Port;
using taldario.PDFCreator.Core.Printing.Printer;
using taldario.PDFCreator.Core.Services;
using taldario.PDFCreator.Core.Services.JobEvents;
using taldario.PDFCreator.Core.Services.Logging;
using taldario.PDFCreator.Core.Services.Translation;
using taldario.PDFCreator.Core.SettingsManagement.DefaultSettings;
using taldario.PDFCreator.Core.StartupInterface;
using taldario.PDFCreator.Core.Workflow;
using taldario.PDFCreator.Core.Workflow.ComposeTargetFilePath;
using taldario.PDFCreator.ErrorReport;
using taldario.PDFCreator.Utilities;
using taldario.PDFCreator.Core.SettingsManagementInterface;
using taldario.PDFCreatorServer.Service.ServiceCore;
using taldario.PDFCreatorServer.Service.ServiceCore.EventHandling;
using taldario.PDFCreatorServer.Service.ServiceCore.Factories;
using taldario.PDFCreatorServer.Service.ServiceCore.Helper;
using taldario.PDFCreatorServer.Service.ServiceCore.Helper.ErrorReports;
using taldario.PDFCreatorServer.Service.ServiceCore.JobHistory;
using taldario.PDFCreatorServer.Service.ServiceCore.JobProcessing;
using taldario.PDFCreatorServer.Service.ServiceCore.PrintJobSource;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.Service.ServiceCore.Startup;
using taldario.PDFCreatorServer.Service.ServiceCore.Wrapper;
using taldario.PDFCreatorServer.Service.Settings;

namespace taldario.PDFCreatorServer.Service
{
    /// <summary>
    /// The container of the service with the classes of the service core.
    /// </summary>
    public static class ServiceBootstrapper
    {
        /// <summary>
        /// The installation path provider below receives this key as the application key and, with
        /// \Settings appended, as the settings key, both in the LocalMachine hive.
        /// </summary>
        public const string ApplicationRegistryPath = @"Software\taldario\PDFCreator Server";

        /// <summary>
        /// Each call returns a new, independent container, and the caller owns it and disposes it,
        /// as OnStop does.
        /// </summary>
        public static Container ConfigureContainer()
        {
            var container = new Container();
            // "Service" is the environment name that RegisterServiceCore hands to ErrorHelper.
            RegisterServiceCore(container, "Service");

            // Startup conditions, in the order they are checked
            container.Collection.Register<IStartupCondition>(new[] { typeof(PdfcmonCondition), typeof(PrinterHelperCondition), typeof(PrinterCondition) }, Lifestyle.Singleton);
            container.RegisterSingleton<ICheckAllStartupConditions, CheckAllConditionsAndLog>();

            // Jobs
            container.RegisterSingleton<Server>();
            container.RegisterSingleton<PipeServerWrapper>();
            container.RegisterSingleton<IPrintJobSource, PipedPrintJobSource>();
            container.RegisterSingleton<IJobFinder, JobFinder>();
            container.RegisterSingleton<IJobInfoDuplicator, JobInfoDuplicator>();
            container.RegisterSingleton<IPrintQueueManager, PrintQueueManager>();
            container.RegisterSingleton<IWorkerManagerFactory, WorkerManagerFactory>();
            container.RegisterSingleton<IRunningJobsTracker, RunningJobsTracker>();
            // The GUIs hear of every job through the hub, the same instance the service starts.
            container.RegisterSingleton<ClientHub>();
            // Consumers of IJobEventsHandler get these three as one collection in the listed
            // order: history, running jobs tracking, then the hub.
            container.Collection.Register<IJobEventsHandler>(new[] { typeof(HistoryJobEventsHandler), typeof(RunningJobsJobEventsHandler), typeof(ClientHub) }, Lifestyle.Singleton);
            container.RegisterSingleton<IPeriodicTempFolderCleaner, PeriodicTempFolderCleaner>();
            container.RegisterSingleton<IPdfCreatorFolderCleanUp, PdfCreatorFolderCleanUp>();

            return container;
        }

        /// <summary>
        /// What the service and the admin GUI share: settings, printers and folders, the
        /// conversion of a job, the job history and error reports.
        /// </summary>
        public static void RegisterServiceCore(Container container, string environment)
        {
            // These wrappers stand behind IFile, IDirectory and IRegistry, so classes that take
            // those interfaces reach the file system and the registry through them rather than
            // through static calls.
            container.RegisterSingleton<IFile, FileWrap>();
            container.RegisterSingleton<IDirectory, DirectoryWrap>();
            container.RegisterSingleton<IRegistry, RegistryWrap>();
            // typeof(ServiceBootstrapper) ties the helper to the service assembly, even when
            // another host calls RegisterServiceCore.
            container.RegisterInstance<IAssemblyHelper>(new AssemblyHelper(typeof(ServiceBootstrapper).Assembly));
            container.RegisterInstance<IInstallationPathProvider>(new InstallationPathProvider(ApplicationRegistryPath, ApplicationRegistryPath + @"\Settings",
                "{0001B4FD-9EA3-4D90-A79E-FD14BA3AB01D}", RegistryHive.LocalMachine));

            // Settings
            container.RegisterSingleton<IDataStorageFactory, DataStorageFactory>();
            container.RegisterSingleton<IDefaultSettingsBuilder, ServerDefaultSettingsBuilder>();
            container.RegisterSingleton<IFontHelper, FontHelper>();
            container.RegisterInstance<IActionOrderHelper>(new ActionOrderHelper(new List<string>()));
            container.RegisterSingleton<IThreadNumberCalculator, ThreadNumberCalculator>();
            container.RegisterSingleton<ILanguageProvider, LanguageProvider>();
            container.RegisterSingleton<IServerSettingsLoader, ServerSettingsLoader>();
            container.RegisterSingleton<IServerSettingsProvider, ServerSettingsProvider>();
            container.RegisterSingleton<IServerSettingsManager, ServerSettingsManager>();
            container.RegisterSingleton<IServiceClientEvents, ServiceClientEvents>();

            // Printers and folders
            container.RegisterSingleton<IPrinterPortReader, PrinterPortReader>();
            container.RegisterSingleton<IPrinterProvider, PrinterProvider>();
            // One singleton registration is added for two interfaces, so IServerFolderProvider and
            // ITempFolderProvider resolve to the same ServerFolderProvider. Two RegisterSingleton
            // calls would give each interface its own instance.
            var folderProvider = Lifestyle.Singleton.CreateRegistration<ServerFolderProvider>(container);
            container.AddRegistration(typeof(IServerFolderProvider), folderProvider);
            container.AddRegistration(typeof(ITempFolderProvider), folderProvider);

            // Jobs
            container.RegisterSingleton<ITitleReplacerProvider, ServerTitleReplacerProvider>();
            container.RegisterSingleton<IJobInfoManager, ServerJobInfoManager>();
            container.RegisterSingleton<IServerJobBuilder, ServerJobBuilder>();
            // The worker manager cleans up failed jobs, which the settings may keep; the workflow cleans up finished ones.
            container.RegisterConditional<IJobCleanUp, FailedJobCleanUp>(Lifestyle.Singleton, c => c.Consumer.ImplementationType == typeof(WorkerManagerFactory));
            // c.Handled is true once an earlier conditional has matched, so JobCleanUp serves
            // every other consumer. It must stay after FailedJobCleanUp.
            container.RegisterConditional<IJobCleanUp, JobCleanUp>(Lifestyle.Singleton, c => !c.Handled);
            container.RegisterSingleton<IPathUtil, PathUtil>();
            container.RegisterSingleton<ISplitDocumentFilePathHelper, SplitDocumentFilePathHelper>();
            container.RegisterSingleton<OutputFormatHelper>();
            container.RegisterSingleton<ITargetFilePathComposer, ServerTargetFilePathComposer>();
            container.RegisterSingleton<ILogCollector, LogCollector>();
            container.RegisterSingleton<IGhostscriptConverter, GhostscriptConverter>();
            // Register without a lifestyle is transient, so each resolve creates a new
            // ServerConversionWorkflow.
            container.Register<IConversionWorkflow, ServerConversionWorkflow>();
            // The factory gets the method group container.GetInstance<IConversionWorkflow> rather
            // than an instance. Each call of that delegate therefore yields a fresh workflow,
            // while the factory itself stays a singleton.
            container.RegisterSingleton<IWorkflowFactory>(() => new WorkflowFactory(container.GetInstance<IConversionWorkflow>));

            // Job history
            container.RegisterSingleton<IDBPathProvider, DBPathProvider>();
            container.RegisterSingleton<IJobHistoryRepository, JobHistoryRepository>();
            container.RegisterSingleton<IFileInfoProvider, FileInfoProvider>();
            container.RegisterSingleton<ITimer, TimerWrapper>();
            container.RegisterSingleton<IServerJobHistoryDataMapper, ServerJobHistoryDataMapper>();

            // Error reports
            container.RegisterSingleton<ILicenseChecker, LicenseChecker>();
            // ErrorHelper gets the product name, the environment passed in and the service
            // assembly's version. The SentryDsn entry comes from the application's config file,
            // and AppSettings gives null when that key is absent.
            container.RegisterInstance(new ErrorHelper("PDFCreator Server", environment, typeof(ServiceBootstrapper).Assembly.GetName().Version,
                ConfigurationManager.AppSettings["SentryDsn"]));
            container.RegisterSingleton<IServerSentryClientFactory, ServerSentryClientFactory>();
            container.RegisterSingleton<IErrorHandlingHelper, ErrorHandlingHelper>();
        }
    }
}
