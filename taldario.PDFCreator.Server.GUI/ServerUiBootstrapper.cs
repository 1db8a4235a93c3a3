using System.Linq.Expressions;
using CommunicationClient;
using Prism.Ioc;
using SimpleInjector;
using SystemInterface.Diagnostics;
using SystemWrapper.Diagnostics;
using taldario.Obsidian;
using taldario.Obsidian.Interaction;
using taldario.Obsidian.Trigger;
using taldario.PDFCreator.Conversion.Actions.Actions;
using taldario.PDFCreator.Conversion.ActionsInterface;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Conversion.Settings.GroupPolicies;
using taldario.PDFCreator.Core.Controller;
using taldario.PDFCreator.Core.Controller.Routing;
using taldario.PDFCreator.Core.Printing.Printer;
using taldario.PDFCreator.Core.Services;
using taldario.PDFCreator.Core.Services.JobEvents;
using taldario.PDFCreator.Core.Services.Translation;
using taldario.PDFCreator.Core.SettingsManagement.SettingsLoading;
using taldario.PDFCreator.Core.StartupInterface;
using taldario.PDFCreator.Server.GUI.ServerTab;
using taldario.PDFCreator.Server.GUI.Startup;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreator.UI.Presentation.Assistants;
using taldario.PDFCreator.UI.Presentation.Commands;
using taldario.PDFCreator.UI.Presentation.Help;
using taldario.PDFCreator.UI.Presentation.Helper;
using taldario.PDFCreator.UI.Presentation.Helper.Tokens;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.NavigationChecks;
using taldario.PDFCreator.UI.Presentation.UserControls.Dialogs;
using taldario.PDFCreator.UI.Presentation.UserControls.Profiles;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings.DebugSettings;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings.General;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings.License;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings.Shared;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings.TitleReplacementSettings;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings.UsageStatisticsSettings;
using taldario.PDFCreator.UI.Presentation.Workflow;
using taldario.PDFCreator.UI.Presentation.Wrapper;
using taldario.PDFCreator.UI.PrismHelper.Prism.SimpleInjector;
using taldario.PDFCreator.Utilities;
using taldario.PDFCreator.Utilities.Threading;
using taldario.PDFCreatorServer.Service;
using taldario.PDFCreatorServer.Service.ServiceCore.JobHistory;
using taldario.PDFCreatorServer.Service.ServiceCore.StartupCondition;
using taldario.PDFCreatorServer.Service.Settings;
using taldario.PDFCreatorServer.UI.Presentation;
using taldario.PDFCreatorServer.UI.Presentation.Assistant;
using taldario.PDFCreatorServer.UI.Presentation.Commands;
using taldario.PDFCreatorServer.UI.Presentation.Commands.EvaluateSettingsCommands;
using taldario.PDFCreatorServer.UI.Presentation.Commands.PrinterCommands;
using taldario.PDFCreatorServer.UI.Presentation.Commands.QueueManagementCommands;
using taldario.PDFCreatorServer.UI.Presentation.Helper;
using taldario.PDFCreatorServer.UI.Presentation.MainTabs.ErrorTab;
using taldario.PDFCreatorServer.UI.Presentation.Regions;
using taldario.PDFCreatorServer.UI.Presentation.Settings;
using taldario.PDFCreatorServer.UI.Presentation.Views.History;
using taldario.PDFCreatorServer.UI.Presentation.Views.Queues;
using taldario.PDFCreatorServer.UI.Presentation.Views.RunningThreads;
using taldario.PDFCreatorServer.UI.Presentation.Views.Settings;
using Translatable;

namespace taldario.PDFCreator.Server.GUI;

/// <summary>
/// The container of the admin GUI: the service core it shares with the service, the settings the
/// GUI edits, its commands, view models and views, the dialogs of the interactions and the views
/// the main region navigates to.
/// </summary>
public class ServerUiBootstrapper
{
    public void ConfigureContainer(Container container)
    {
        // Views and the view models that build views are created on the window's thread that
        // resolves them; a verification on the first resolve would create them all on this one.
        container.Options.EnableAutoVerification = false;
        ServiceBootstrapper.RegisterServiceCore(container, "GUI");
        // A test page is recorded in the history like every job.
        container.Collection.Register<IJobEventsHandler>(new[] { typeof(HistoryJobEventsHandler) }, Lifestyle.Singleton);

        // Start
        container.Register<Startup.AppStart>();
        container.Register<ExportSettingsAppStart>();
        container.Collection.Register<IStartupCondition>(new[] { typeof(SingleUiInstanceCondition), typeof(ServiceCondition) }, Lifestyle.Singleton);
        container.RegisterSingleton<ICheckAllStartupConditions, CheckAllConditionsAndShowMessage>();
        container.RegisterSingleton<PdfServerToolsLicensingStartUpCondition>();
        container.RegisterSingleton<BaseTranslationHelper>();
        container.RegisterSingleton<IProcess, ProcessWrap>();
        container.RegisterSingleton<taldario.PDFCreator.Utilities.UserGuide.IUserGuideLauncher, taldario.PDFCreatorServer.Service.ServiceCore.Assistant.ServerUserGuideLauncher>();
        container.RegisterSingleton<IUserGuideHelper, UserGuideHelper>();
        container.RegisterSingleton<HelpCommandHandler>();
        container.RegisterSingleton<IUpdateHelper, UpdateHelper>();
        container.RegisterSingleton<IThreadManager, ThreadManager>();
        container.RegisterSingleton<ICommunicationClientController, CommunicationClientController>();
        container.RegisterInstance<IStartupRoutine>(new StartupRoutine(new IStartupAction[0]));
        container.RegisterSingleton<IWpfTopMostHelper, WpfTopMostHelper>();

        // Translations, dialogs and the UI thread
        container.RegisterSingleton<ITranslationFactory>(() => new TranslationFactory(null));
        container.RegisterSingleton<ITranslationUpdater, TranslationUpdater>();
        container.RegisterSingleton<IInteractionInvoker, InteractionInvoker>();
        container.RegisterSingleton<IInteractionRequest, InteractionRequest>();
        container.RegisterSingleton<IDispatcher, DispatcherWrapper>();
        container.RegisterSingleton<IDispatcherFactory, DispatcherFactory>();
        container.RegisterSingleton<ICommandLocator>(() => new CommandLocator(container));
        container.Register<InteractionHostWindow>();
        container.Register<MessageViewModel>();
        container.Register<InputBoxViewModel>();

        // The settings the GUI edits
        RegisterCurrentSettingsProvider(container);
        container.RegisterSingleton<ISettingsChanged, ServerSettingsChanged>();
        container.RegisterSingleton<ITabSwitchSettingsCheck, TabSwitchSettingsCheck>();
        container.RegisterSingleton<IGpoSettings, GpoSettingsDefaults>();
        container.RegisterSingleton<EditionHelper>();
        container.RegisterSingleton<IActionLocator, ActionLocator>();
        container.RegisterSingleton<ErrorCodeInterpreter>();
        container.RegisterSingleton<IIniSettingsLoader, IniSettingsLoader>();
        container.RegisterSingleton<IIniSettingsAssistant, ServerIniSettingsAssistant>();
        container.RegisterSingleton<IOpenFileInteractionHelper, OpenFileInteractionHelper>();
        container.RegisterSingleton<IDefaultViewerCheck, DisabledDefaultViewerCheck>();
        container.RegisterSingleton<ITokenHelper, ServerTokenHelper>();

        // Printers and the service
        container.RegisterSingleton<IPrinterHelper, taldario.PDFCreator.Core.Printing.Printer.PrinterHelper>();
        container.RegisterSingleton<IUacAssistant, UacAssistant>();
        container.RegisterSingleton<IPrinterAssistant, PrinterAssistant>();
        container.RegisterSingleton<IServiceFactory, ServiceFactory>();
        container.RegisterSingleton<IServiceController, ServiceControllerWrapper>();
        container.RegisterSingleton<IPdfCreatorService, PdfCreatorService>();
        container.RegisterSingleton<IRegionHelper, ServerRegionHelper>();

        // Test page
        container.RegisterSingleton<IOsHelper, OsHelper>();
        container.RegisterSingleton<SystemHelper>();
        container.RegisterSingleton<ITestPageCreator, TestPageCreator>();
        var testPageHelper = Lifestyle.Singleton.CreateRegistration<ServerTestPageHelper>(container);
        container.AddRegistration(typeof(ITestPageHelper), testPageHelper);
        container.AddRegistration(typeof(IServerTestPageHelper), testPageHelper);
        container.RegisterSingleton<IPrintTestPageAsyncCommand, PrintPdfCreatorServerTestPageAsyncCommand>();

        // Commands
        container.Register<QueueAddCommand>();
        container.Register<QueueRenameCommand>();
        container.Register<QueueRemoveCommand>();
        container.Register<AddPrinterAsyncCommand>();
        container.Register<RenamePrinterAsyncCommand>();
        container.Register<RemovePrinterAsyncCommand>();
        var saveCommand = Lifestyle.Singleton.CreateRegistration<ServerSaveChangedSettingsCommand>(container);
        container.AddRegistration(typeof(ServerSaveChangedSettingsCommand), saveCommand);
        container.AddRegistration(typeof(ISaveChangedSettingsCommand), saveCommand);
        container.RegisterSingleton<EvaluateServerStartSettingsAndNotifyUserCommand>();
        container.RegisterSingleton<RequireOneValidPrinterMappingCommand>();

        // View models
        container.RegisterSingleton<IServerThreadStateManager, ServerThreadStateManager>();
        container.RegisterSingleton<IHistoryGraphHelper, HistoryGraphHelper>();
        container.RegisterSingleton<IApplicationSettingsTabs, ApplicationSettingsTabs>();
        container.RegisterSingleton<RestoreSettingsViewModelBase, RestoreServerSettingsViewModel>();
        foreach (var viewModel in new[]
                 {
                     typeof(MainServerShellViewModel), typeof(JobHistoryViewModel), typeof(QueueSettingsViewModel), typeof(QueuePrinterViewModel),
                     typeof(ErrorTabViewModel), typeof(ApplicationSettingsViewModel), typeof(GeneralSettingsViewModel), typeof(DebugSettingsViewModel),
                     typeof(MultiThreadingViewModel), typeof(StoreFailedJobSettingsViewModel), typeof(ForwardToFurtherQueueViewModel),
                     typeof(LoadSpecificQueueViewModel), typeof(ServerSettingsButtonsViewModel), typeof(TitleReplacementsViewModel),
                     typeof(LicenseSettingsViewModel), typeof(UsageStatisticsViewModel), typeof(SaveOutputFormatMetadataViewModel),
                     typeof(WorkflowEditorTestPageUserControlViewModel), typeof(SaveCancelButtonsViewModel)
                 })
            container.RegisterSingleton(viewModel, viewModel);
        // One view holds the tab views of its view model on every visit.
        container.RegisterSingleton<ApplicationSettingsView>();

        // Views, new for each window
        foreach (var view in new[]
                 {
                     typeof(MainServerShell), typeof(QueuePrinterView), typeof(SaveOutputFormatMetadataView), typeof(SaveCancelButtonsControl),
                     typeof(WorkflowEditorTestPageUserControl), typeof(SaveButtonControl), typeof(ServerSettingsButtonsView),
                     typeof(LanguageSelectionSettingsView), typeof(MultiThreadingView), typeof(UpdateIntervalSettingsView), typeof(UsageStatisticsView),
                     typeof(EventLogSettingView), typeof(StoreFailedJobSettingsView), typeof(RestoreSettingsView), typeof(ExportSettingView),
                     typeof(TitleReplacementsView), typeof(LicenseSettingsView)
                 })
            container.Register(view);
    }

    /// <summary>
    /// One instance serves the provider's three types.
    /// </summary>
    private static void RegisterCurrentSettingsProvider(Container container)
    {
        var registration = Lifestyle.Singleton.CreateRegistration<ServerCurrentSettingsProvider>(container);
        container.AddRegistration(typeof(ServerCurrentSettingsProvider), registration);
        container.AddRegistration(typeof(ICurrentSettingsProvider), registration);
        container.AddRegistration(typeof(ISelectedProfileProvider), registration);

        RegisterTypedSettingsProvider(settings => settings.Queues, container);
        RegisterTypedSettingsProvider(settings => settings.ServerAppSettings, container);
        RegisterTypedSettingsProvider(settings => settings.ApplicationSettings, container);
        RegisterTypedSettingsProvider(settings => settings.ApplicationSettings.PrinterMappings, container);
        RegisterTypedSettingsProvider(settings => settings.ApplicationSettings.TitleReplacement, container);
        RegisterTypedSettingsProvider(settings => settings.ApplicationSettings.JobHistory, container);
        RegisterTypedSettingsProvider(settings => settings.ApplicationSettings.UsageStatistics, container);
    }

    private static void RegisterTypedSettingsProvider<TTarget>(Expression<System.Func<ServerSettings, TTarget>> expression, Container container)
    {
        container.RegisterSingleton<ICurrentSettings<TTarget>>(() => new ServerCurrentSettings<TTarget>(expression, container.GetInstance<ServerCurrentSettingsProvider>()));
    }

    public void RegisterInteractions()
    {
        ViewRegistry.RegisterInteraction(typeof(MessageInteraction), typeof(MessageView));
        ViewRegistry.RegisterInteraction(typeof(InputInteraction), typeof(InputBoxUserControl));
    }

    /// <summary>
    /// The views the main region navigates to, by name.
    /// </summary>
    public void RegisterPrismNavigation(Container container)
    {
        var registry = new SimpleInjectorContainerExtension(container);
        registry.RegisterForNavigation<JobHistoryView>(ServerRegionAndViewNames.JobHistoryView);
        registry.RegisterForNavigation<QueueSettingsView>(ServerRegionAndViewNames.QueueSettingsView);
        registry.RegisterForNavigation<ApplicationSettingsView>(RegionNames.ApplicationSettingsView);
        registry.RegisterForNavigation<ErrorTabView>(ServerRegionAndViewNames.ErrorTabView);
    }
}
