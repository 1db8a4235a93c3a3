/*
 * Main window view model that links navigation, the service controller and the settings commands.
 * Starting is a chain: the settings check, then a save, then the printer mapping check, and only
 * after each step reports success the asynchronous start. Stop and restart go straight to the
 * controller. The constructor wires the controller's failure callbacks and status event.
 */
using System;
using System.Windows.Input;
using Prism.Regions;
using taldario.Obsidian;
using taldario.Obsidian.Trigger;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Core.Controller.Routing;
using taldario.PDFCreator.Core.Services.Macros;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Interactions.Enums;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.Routing;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;
using taldario.PDFCreatorServer.UI.Presentation.Commands;
using taldario.PDFCreatorServer.UI.Presentation.Commands.EvaluateSettingsCommands;
using taldario.PDFCreatorServer.UI.Presentation.Helper;
using taldario.PDFCreatorServer.UI.Presentation.Regions;

namespace taldario.PDFCreatorServer.UI.Presentation
{
    /// <summary>
    /// The main window: it navigates the main region between job history, queues, application
    /// settings and error reports, and starts, stops and restarts the service. The service starts
    /// after the settings are checked, saved and have at least one printer; a start or stop that
    /// fails is shown as an error.
    /// </summary>
    public class MainServerShellViewModel : TranslatableViewModelBase<MainServerShellTranslation>
    {
        private readonly IRegionManager _regionManager;
        private readonly IPdfCreatorService _pdfCreatorService;
        private readonly ApplicationSettingsViewModel _applicationSettings;
        private readonly EvaluateServerStartSettingsAndNotifyUserCommand _evaluateSettingsCommand;
        private readonly ServerSaveChangedSettingsCommand _saveSettingsCommand;
        private readonly IWaitableCommand _requirePrinterMappingCommand;
        private readonly IInteractionRequest _interactionRequest;

        public MainServerShellViewModel(ITranslationUpdater translationUpdater, IRegionManager regionManager, IPdfCreatorService pdfCreatorService, IDispatcher dispatcher,
            ApplicationSettingsViewModel applicationSettings, EvaluateServerStartSettingsAndNotifyUserCommand evaluateSettingsCommand,
            ServerSaveChangedSettingsCommand saveSettingsCommand, RequireOneValidPrinterMappingCommand requirePrinterMappingCommand, IInteractionRequest interactionRequest)
            : base(translationUpdater)
        {
            _regionManager = regionManager;
            _pdfCreatorService = pdfCreatorService;
            _applicationSettings = applicationSettings;
            _evaluateSettingsCommand = evaluateSettingsCommand;
            _saveSettingsCommand = saveSettingsCommand;
            _requirePrinterMappingCommand = requirePrinterMappingCommand;
            _interactionRequest = interactionRequest;
            // The command parameter is cast to string, so "JobHistoryView" navigates
            // ServerMainRegion to that view. A parameter that is not a string throws
            // InvalidCastException.
            NavigateCommand = new DelegateCommand(target => _regionManager.RequestNavigate(ServerRegionAndViewNames.ServerMainRegion, (string)target));
            StartServiceCommand = new DelegateCommand(_ => StartService());
            StopServiceCommand = new AsyncCommand(_ => _pdfCreatorService.StopAsync());
            RestartServiceCommand = new AsyncCommand(_ => _pdfCreatorService.RestartAsync());
            // BeginInvoke queues the change notice on the dispatcher, so bindings to
            // IsServiceRunning refresh on its thread whichever thread raises StatusChanged.
            _pdfCreatorService.StatusChanged += (sender, args) => dispatcher.BeginInvoke(() => RaisePropertyChanged(nameof(IsServiceRunning)));
            _pdfCreatorService.StartServiceFailedAction = () => ShowError(Translation.StartServiceFailed);
            _pdfCreatorService.StopServiceFailedAction = () => ShowError(Translation.StopServiceFailed);
        }

        public ICommand NavigateCommand { get; }
        public ICommand StartServiceCommand { get; }
        public ICommand StopServiceCommand { get; }
        public ICommand RestartServiceCommand { get; }
        /// <summary>
        /// Not cached: each read asks the service controller again, which is why StatusChanged only
        /// needs to raise the property change.
        /// </summary>
        public bool IsServiceRunning => _pdfCreatorService.IsRunning();

        /// <summary>
        /// Runs the navigation and tab selection that the start chose.
        /// </summary>
        public void MainShellStartupAction(StartupRoutine routine)
        {
            // Actions run in the routine's order, and any action that is neither navigation nor
            // tab selection is ignored.
            foreach (var action in routine.GetAllActions())
            {
                if (action is StartupNavigationAction navigation)
                    _regionManager.RequestNavigate(navigation.Region, navigation.Target);
                else if (action is StartupSelectTabAction selectTab)
                    _applicationSettings.SelectTab(selectTab.Tab);
            }
        }

        private void StartService()
        {
            RunThen(_evaluateSettingsCommand, () =>
            {
                // Reached only when the settings check succeeded, and the save comes before the
                // printer mapping check.
                _saveSettingsCommand.ExecuteWithoutNotification();
                // The start task is discarded, so the command returns without waiting for the
                // service.
                RunThen(_requirePrinterMappingCommand, () => _ = _pdfCreatorService.StartAsync());
            });
        }

        private void ShowError(string message)
        {
            _interactionRequest.Raise(new MessageInteraction(message, Translation.Title, MessageOptions.OK, MessageIcon.Error));
        }

        /// <summary>
        /// Runs a waitable command and calls next only if it finishes with Success. For example, if
        /// the settings check ends cancelled, neither the save nor the start happens.
        /// </summary>
        private static void RunThen(IWaitableCommand command, Action next)
        {
            // Declared as null first so the lambda can refer to itself and unsubscribe.
            EventHandler<MacroCommandIsDoneEventArgs> isDone = null;
            isDone = (sender, args) =>
            {
                // Unsubscribes on the first IsDone, so a later run of the same command, such as a
                // second click, does not call an old next again.
                command.IsDone -= isDone;
                if (args.ResponseStatus == ResponseStatus.Success)
                    next();
            };
            // Subscribed before Execute, so a command that raises IsDone during Execute is still
            // heard.
            command.IsDone += isDone;
            command.Execute(null);
        }
    }
}
