/*
 * Starts the server GUI by registering help, setting up translation, loading server settings and
 * applying their logging level, then running the tools licensing check. It then chooses the first
 * view from the saved license activation and the configured queues. It starts the communication
 * client and an update check in the background and shows the main shell on a synchronized UI
 * thread. Run returns only after the UI threads end and both background tasks finish.
 */
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Controller.Routing;
using taldario.PDFCreator.Core.Services.Logging;
using taldario.PDFCreator.Core.Services.Translation;
using taldario.PDFCreator.Core.StartupInterface;
using taldario.PDFCreator.UI.Presentation.Assistants;
using taldario.PDFCreator.UI.Presentation.Help;
using taldario.PDFCreator.UI.Presentation.Helper;
using taldario.PDFCreator.UI.Presentation.Routing;
using taldario.PDFCreator.Utilities.Threading;
using taldario.PDFCreatorServer.Service.ServiceCore.Helper;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.Service.ServiceCore.StartupCondition;
using taldario.PDFCreatorServer.UI.Presentation.Regions;
using taldario.PDFCreator.Server.GUI.Shell;
using taldario.LicenseValidator.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using taldario.PDFCreator.UI.Presentation;
using CommunicationClient;

namespace taldario.PDFCreator.Server.GUI
{
    public class AppStart : IAppStart
    {
        private readonly ICheckAllStartupConditions _conditionsCheck;
        private readonly IServerSettingsManager _serverSettingsManager;
        private readonly BaseTranslationHelper _translationHelper;
        private readonly IErrorHandlingHelper _errorHandlingHelper;
        private readonly IUserGuideHelper _userGuideHelper;
        private readonly IServerShellManager _shellManager;
        private readonly HelpCommandHandler _helpCommandHandler;
        private readonly ILicenseChecker _licenseChecker;
        private readonly ICommunicationClientController _communicationClientController;
        private readonly IUpdateHelper _updateHelper;
        private readonly IThreadManager _threadManager;
        private readonly PdfServerToolsLicensingStartUpCondition _pdfToolsCondition;

        public AppStart(IServerSettingsManager serverSettingsManager, IUserGuideHelper userGuideHelper, ICheckAllStartupConditions conditionsCheck, BaseTranslationHelper translationHelper, IErrorHandlingHelper errorHandlingHelper,
            IServerShellManager shellManager, HelpCommandHandler helpCommandHandler, ILicenseChecker licenseChecker, ICommunicationClientController communicationClientController, IUpdateHelper updateHelper,
            IThreadManager threadManager, PdfServerToolsLicensingStartUpCondition pdfToolsCondition)
        {
            _serverSettingsManager = serverSettingsManager;
            _userGuideHelper = userGuideHelper;
            _conditionsCheck = conditionsCheck;
            _translationHelper = translationHelper;
            _errorHandlingHelper = errorHandlingHelper;
            _shellManager = shellManager;
            _helpCommandHandler = helpCommandHandler;
            _licenseChecker = licenseChecker;
            _communicationClientController = communicationClientController;
            _updateHelper = updateHelper;
            _threadManager = threadManager;
            _pdfToolsCondition = pdfToolsCondition;
        }

        public async Task<ExitCode> Run()
        {
            _helpCommandHandler.RegisterHelpCommandBinding();
            // The user guide language update below runs only when the helper is the concrete
            // UserGuideHelper; other implementations are skipped by the as-cast.
            InitTranslator();
            (_userGuideHelper as UserGuideHelper)?.UpdateLanguage();

            _serverSettingsManager.LoadSettings();
            // Settings must be loaded first because the log level is read from them.
            LoggingHelper.ChangeLogLevel(_serverSettingsManager.Settings.ApplicationSettings.LoggingLevel);

            // This call sits outside the try block, so an exception here is not passed to the
            // error report helper.
            _pdfToolsCondition.Check();

            try
            {
                StartupRoutine routine = DetermineStartupView();

                // Task.Run puts the client start on the thread pool, and the update check is
                // started without awaiting, so both run alongside the UI.
                var communicationTask = Task.Run(async () => await _communicationClientController.Start());
                var updateCheckTask = _updateHelper.UpdateCheckAsync(updateSettings: true);

                // The routine is computed before the thread starts, so the shell opens directly on
                // the chosen view.
                _threadManager.StartSynchronizedUiThread(() =>
                {
                    _shellManager.ShowMainShell(routine);
                },
                    "MainServerShellThread");
  
                // This waits for the UI threads, which means until the shell's thread ends. The
                // background tasks are awaited only after shutdown, so their exceptions surface
                // once the UI has closed.
                await _threadManager.WaitForThreads();
                _threadManager.Shutdown();

                await Task.WhenAll(communicationTask, updateCheckTask);

            }
            catch (Exception ex)
            {
                // The report is saved before the rethrow, so the caller still receives the
                // exception; ExitCode.Ok is returned only on success.
                _errorHandlingHelper.BuildAndSaveReport(ex);
                Console.WriteLine(ex);
                throw;
            }

            return ExitCode.Ok;
        }

        /// <summary>
        /// Targets the main region: with no valid license it opens application settings, with a
        /// valid license and zero queues it opens queue settings, and otherwise it opens the job
        /// history.
        /// </summary>
        private StartupRoutine DetermineStartupView()
        {
            List<IStartupAction> startupActions = new List<IStartupAction>();

            var startupNavigationAction = new StartupNavigationAction
            {
                Region = ServerRegionAndViewNames.ServerMainRegion
            };

            var activation = _licenseChecker.GetSavedActivation();

            // The check is true when no saved activation reports a license that is still valid.
            if (!activation.Exists(a => a.IsLicenseStillValid()))
            {
                startupNavigationAction.Target = RegionNames.ApplicationSettingsView;
            }
            else if (!_serverSettingsManager.Settings.Queues.Any())
            {
                startupNavigationAction.Target = ServerRegionAndViewNames.QueueSettingsView;
            }
            else
            {
                startupNavigationAction.Target = ServerRegionAndViewNames.JobHistoryView;
            }

            startupActions.Add(startupNavigationAction);

            // The activation is read and checked again. Actions run in list order, so when the
            // license is still invalid the license tab is selected after navigation has reached
            // the settings view.
            activation = _licenseChecker.GetSavedActivation();

            if (!activation.Exists(a => a.IsLicenseStillValid()))
            {
                startupActions.Add(new StartupSelectTabAction(RegionNames.ApplicationSettingsTabsRegion, "LicenseSettingsView"));
            }

            return new StartupRoutine(startupActions);
        }

        /// <summary>
        /// Returns false so that startup conditions are never skipped; the check itself is
        /// delegated to the condition checker.
        /// </summary>
        public bool SkipStartupConditionCheck => false;
        public void CheckApplicationConditions()
        {
            _conditionsCheck.CheckAll();
        }

        private void InitTranslator()
        {
            // The language is fixed to "en", and Run calls this before the settings are loaded.
            _translationHelper.InitTranslator("en");
        }
    }
}
