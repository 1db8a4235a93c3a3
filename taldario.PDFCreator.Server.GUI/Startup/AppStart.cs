/*
 * Startup logic of the server GUI. CheckApplicationConditions runs from OnStartup before the
 * message loop. Run then loads settings, applies the log level, checks the PDF tools condition,
 * activates a stored license key when no activation is saved, and picks the first view. It then
 * starts the communication client and the update check in the background and shows the main shell
 * on its own UI thread. It waits for the UI threads before the background tasks, and any exception
 * is saved as a report and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Win32;
using taldario.LicenseValidator.Interface;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Controller.Routing;
using taldario.PDFCreator.Core.Services.Logging;
using taldario.PDFCreator.Core.Services.Translation;
using taldario.PDFCreator.Core.StartupInterface;
using taldario.PDFCreator.Server.GUI.Shell;
using taldario.PDFCreator.UI.Presentation.Assistants;
using taldario.PDFCreator.UI.Presentation.Helper;
using taldario.PDFCreator.UI.Presentation.Help;
using taldario.PDFCreator.UI.Presentation.Routing;
using taldario.PDFCreator.Utilities;
using taldario.PDFCreator.Utilities.Threading;
using taldario.PDFCreatorServer.Service.ServiceCore.Helper;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.Service.ServiceCore.StartupCondition;
using taldario.PDFCreatorServer.UI.Presentation.Helper;
using taldario.PDFCreatorServer.UI.Presentation.Regions;
using Optional;
using Optional.Unsafe;
using taldario.PDFCreator.UI.Presentation;

namespace taldario.PDFCreator.Server.GUI.Startup;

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
    private readonly CommunicationClient.ICommunicationClientController _communicationClientController;
    private readonly IUpdateHelper _updateHelper;
    private readonly IThreadManager _threadManager;
    private readonly PdfServerToolsLicensingStartUpCondition _pdfToolsCondition;
    private readonly IPdfCreatorService _creatorService;

    public AppStart(IServerSettingsManager serverSettingsManager, IUserGuideHelper userGuideHelper, ICheckAllStartupConditions conditionsCheck,
        BaseTranslationHelper translationHelper, IErrorHandlingHelper errorHandlingHelper, IServerShellManager shellManager,
        HelpCommandHandler helpCommandHandler, ILicenseChecker licenseChecker, CommunicationClient.ICommunicationClientController communicationClientController,
        IUpdateHelper updateHelper,
        IThreadManager threadManager, PdfServerToolsLicensingStartUpCondition pdfToolsCondition, IPdfCreatorService creatorService)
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
        _creatorService = creatorService;
    }

    /// <summary>
    /// With no saved activation, the saved key, if there is one, is used to activate; with neither,
    /// nothing happens.
    /// </summary>
    private void HandleDeferredLicenseCheck()
    {
        if (_licenseChecker.GetSavedActivation().HasValue)
            return;
        _licenseChecker.GetSavedLicenseKey().MatchSome(key =>
        {
            _licenseChecker.ActivateWithKey(key);
        });
    }

    public async Task<ExitCode> Run()
    {
        try
        {
            _helpCommandHandler.RegisterHelpCommandBinding();
            // Usually a no-op, since CheckApplicationConditions has already set a language.
            InitTranslator();
            (_userGuideHelper as UserGuideHelper)?.UpdateLanguage();

            // Must come before the log level is read and before DetermineStartupView reads the
            // queues.
            _serverSettingsManager.LoadSettings();

            LoggingHelper.ChangeLogLevel(_serverSettingsManager.Settings.ApplicationSettings.LoggingLevel);

            _pdfToolsCondition.Check();

            // Runs before DetermineStartupView, so an activation made here already counts when the
            // first view is chosen.
            HandleDeferredLicenseCheck();

            var routine = DetermineStartupView();

            // Task.Run keeps the communication start off the dispatcher thread that runs this
            // method.
            var communicationTask = Task.Run(async () => await _communicationClientController.Start());
            var updateCheckTask = _updateHelper.UpdateCheckAsync(true);

            // ShowMainShell blocks in its modal dialog, so it gets a thread of its own.
            _threadManager.StartSynchronizedUiThread(() =>
            {
                _shellManager.ShowMainShell(routine);
            }, "MainServerShellThread");

            // Waits for the thread manager's threads, including the shell thread, before shutting
            // the manager down.
            await _threadManager.WaitForThreads();
            _threadManager.Shutdown();

            // The background tasks are awaited only after the UI is done; a fault in either one
            // surfaces here and reaches the catch block.
            await Task.WhenAll(communicationTask, updateCheckTask);
        }
        catch (Exception ex)
        {
            _errorHandlingHelper.BuildAndSaveReport(ex);
            Console.WriteLine(ex);
            throw;
        }

        return ExitCode.Ok;
    }

    /// <summary>
    /// Picks the first view. Without a still-valid saved activation, it shows the application
    /// settings with the license tab selected. With a valid one, it shows the queue settings if no
    /// queues are configured or the service is not running, and the job history otherwise.
    /// </summary>
    private StartupRoutine DetermineStartupView()
    {
        var actions = new List<IStartupAction>();

        var startupNavigationAction = new StartupNavigationAction { Region = ServerRegionAndViewNames.ServerMainRegion };

        // Exists is false both when no activation is saved and when the saved one is no longer
        // valid.
        if (!_licenseChecker.GetSavedActivation().Exists(a =>
                a.IsLicenseStillValid())
           )
        {
            startupNavigationAction.Target = RegionNames.ApplicationSettingsView;
        }
        else
        {
            if (!_serverSettingsManager.Settings.Queues.Any() 
                || !_creatorService.IsRunning())
            {
                startupNavigationAction.Target = ServerRegionAndViewNames.QueueSettingsView;
            }
            else
            {
                startupNavigationAction.Target = ServerRegionAndViewNames.JobHistoryView;
            }
        }
        actions.Add(startupNavigationAction);

        if (!_licenseChecker.GetSavedActivation().Exists(a =>
                a.IsLicenseStillValid())
           )
        {
            actions.Add(new StartupSelectTabAction(RegionNames.ApplicationSettingsTabsRegion, nameof(UI.Presentation.UserControls.Settings.General.LicenseSettingsView)));
        }
        
        return new StartupRoutine(actions);
    }

    /// <summary>
    /// Called from OnStartup before Run. The translator is set up first, and a failure thrown as
    /// StartupConditionFailedException is turned into an exit code there.
    /// </summary>
    public void CheckApplicationConditions()
    {
        InitTranslator();
        _conditionsCheck.CheckAll();
    }

    private void InitTranslator()
    {
        // A language already set means the translator is initialized, so repeated calls do
        // nothing.
        if (_translationHelper.CurrentLanguage != null)
            return;

        // Read from HKLM; the using declaration disposes the key when the method returns.
        using var generalSettingsKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\taldario\\PDFCreator Server\\Settings\\GeneralSettings");

        if (generalSettingsKey != null)
        {
            // Without a Language value the translator falls back to English.
            var registryLanguageString = generalSettingsKey.GetValue("Language")?.ToString();
            _translationHelper.InitTranslator(registryLanguageString);
        }
        else
        {
            // Without the registry key, English is used.
            _translationHelper.InitTranslator("en");
        }
    }
}
