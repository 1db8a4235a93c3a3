/*
 * Shows the main server window as a modal dialog on the calling thread and tears its regions down
 * when it closes, so a later call can build a new window. The first call runs the data startup
 * actions, and the region views are registered only once per instance. Building the window happens
 * under a lock on the instance, while the blocking dialog call runs outside it. MainShellToFront
 * can be called from another thread because it posts to the window's dispatcher.
 */
using System;
using System.Linq;
using taldario.PDFCreator.Core.ServiceLocator;
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreator.UI.Presentation.Routing;
using taldario.PDFCreator.UI.Presentation.Workflow;
using taldario.PDFCreator.UI.Presentation.Wrapper;
using taldario.PDFCreator.Core.Controller.Routing;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.UI.Presentation;
using taldario.PDFCreatorServer.UI.Presentation.Regions;
using System.Diagnostics;
using System.Windows.Threading;
using Prism.Events;
using Prism.Regions;
using taldario.PDFCreatorServer.UI.Presentation.Views.History;
using taldario.PDFCreatorServer.UI.Presentation.Views.Queues;
using taldario.PDFCreatorServer.UI.Presentation.Views.Settings;
using taldario.PDFCreator.UI.Presentation.UserControls.Profiles;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings.DebugSettings;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings.Shared;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings.UsageStatisticsSettings;

namespace taldario.PDFCreator.Server.GUI.Shell;

public class ServerShellManager : IServerShellManager
{
    private readonly IWhitelistedServiceLocator _serviceLocator;
    private readonly IWpfTopMostHelper _topMostHelper;
    private readonly IRegionManager _regionManager;

    /// <summary>
    /// Prism keeps RegisterViewWithRegion registrations, so they must be added only once even
    /// though the window may be rebuilt many times.
    /// </summary>
    private bool _registeredMainServerShellViews;
    /// <summary>
    /// Starts at DateTime.MinValue, so the first window never triggers the debugger delay.
    /// </summary>
    private DateTime _lastOpenWindowTime;
    private readonly IStartupRoutine _startupRoutine;
    private readonly IEventAggregator _eventAggregator;
    private readonly IServerSettingsProvider _serverSettingsProvider;

    /// <summary>
    /// Set only after every data action has finished, so if one throws, the next ShowMainShell call
    /// runs all of them again.
    /// </summary>
    private bool _wasStarted;

    public ServerShellManager(IWhitelistedServiceLocator serviceLocator, IRegionManager regionManager, IWpfTopMostHelper topMostHelper, IStartupRoutine startupRoutine, IEventAggregator eventAggregator, IServerSettingsProvider serverSettingsProvider)
    {
        _regionManager = regionManager;
        _serviceLocator = serviceLocator;
        _topMostHelper = topMostHelper;
        _startupRoutine = startupRoutine;
        _eventAggregator = eventAggregator;
        _serverSettingsProvider = serverSettingsProvider;
    }

    private void RunStartup()
    {
        // Only actions that implement IDataStartupAction run here; the routine passed to
        // ShowMainShell goes to the view model.
        var dataActions = _startupRoutine.GetAllActions().Where(action => action is IDataStartupAction);
        foreach (var startupAction in dataActions)
            startupAction.Execute();

        _wasStarted = true;
    }

    public void ShowMainShell(StartupRoutine routine)
    {
        lock (this)
        {
            // An open shell is brought to the front; it is not shown a second time.
            if (MainShell != null)
            {
                MainShellToFront();
                return;
            }
            if(! _wasStarted)
                RunStartup();
            if (MainShell == null)
            {
                // The view models post to this thread, the window's.
                DispatcherWrapper.WindowDispatcher = Dispatcher.CurrentDispatcher;
                _serverSettingsProvider.UpdateSettings(_serverSettingsProvider.Settings.Copy());
                MainShell = _serviceLocator.GetInstance<MainServerShell>();

                // Attaches the shared region manager to the new window and has Prism create its
                // regions now, so the registered views are placed in them.
                RegionManager.SetRegionManager(MainShell, _regionManager);
                RegionManager.UpdateRegions();

                RegisterStartingViewsInMainShellRegions();

                // The startup routine, such as the chosen start view and tab, is handed to the
                // view model once the regions exist.
                MainShell.ViewModel.MainShellStartupAction(routine);
            }
        }

        // Runs outside the lock so that a second caller is not blocked for the whole dialog; it
        // sees MainShell set and only brings the window to the front.
        AvoidWpfDesignerDeadlock();
        try
        {
            // Blocks until the dialog closes.
            _topMostHelper.ShowDialogTopMost(MainShell, true);
        }
        finally
        {
            // Prism refuses to add a region whose name is already registered, so the old regions
            // are removed before the next window creates them again. Clearing MainShell lets the
            // next call build a new window.
            UnregisterRegions(new RegionNames());
            MainShell = null;
        }
    }

    private void AvoidWpfDesignerDeadlock()
    {
        // Applies only under a debugger. For example, a reopen 1000 ms after the last one sleeps
        // 2500 ms, while a reopen at 1500 ms or later does not wait.
        if ((DateTime.Now - _lastOpenWindowTime).TotalMilliseconds < 1500 && Debugger.IsAttached)
            System.Threading.Thread.Sleep(2500);

        _lastOpenWindowTime = DateTime.Now;
    }

    private MainServerShell MainShell { get; set; }

    public void MainShellToFront()
    {
        // The window belongs to its own UI thread, so the call is posted to that window's
        // dispatcher rather than run on the caller's thread.
        if (MainShell != null)
            MainShell.Dispatcher.BeginInvoke(new Action(() =>
            {
                _topMostHelper.MakeTopMostWindow(MainShell, true);
            }));
    }

    /// <summary>
    /// Removes only the regions named in the given collection, here those of RegionNames.
    /// </summary>
    private void UnregisterRegions(RegionNameCollection regionNameCollection)
    {
        foreach (var regionName in regionNameCollection.GetRegionNames())
            _regionManager.Regions.Remove(regionName);
    }

    /// <summary>
    /// Registers each start view by type against its region name; a region may hold several views,
    /// as the general and debug settings regions get four each.
    /// </summary>
    private void RegisterStartingViewsInMainShellRegions()
    {
        if (_registeredMainServerShellViews)
            return;
        _registeredMainServerShellViews = true;

        _regionManager.RegisterViewWithRegion(
            ServerRegionAndViewNames.ServerMainRegion,
            typeof (JobHistoryView));

        _regionManager.RegisterViewWithRegion(
            ServerRegionAndViewNames.QueuePrinterView,
            typeof (QueuePrinterView));

        _regionManager.RegisterViewWithRegion(
            RegionNames.SaveOutputFormatMetadataView,
            typeof (SaveOutputFormatMetadataView));

        _regionManager.RegisterViewWithRegion(
            RegionNames.ApplicationSaveCancelButtonsRegion,
            typeof (SaveCancelButtonsControl));

        _regionManager.RegisterViewWithRegion(
            RegionNames.ProfileSaveCancelButtonsRegion,
            typeof (SaveCancelButtonsControl));

        _regionManager.RegisterViewWithRegion(
            RegionNames.TestButtonWorkflowEditorRegion,
            typeof (WorkflowEditorTestPageUserControl));

        _regionManager.RegisterViewWithRegion(
            RegionNames.PrinterSaveButtonRegion,
            typeof (SaveButtonControl));

        _regionManager.RegisterViewWithRegion(RegionNames.GeneralSettingsButtonRegion,
            typeof (ServerSettingsButtonsView));

        _regionManager.RegisterViewWithRegion(
            RegionNames.GeneralSettingsRegion,
            typeof (taldario.PDFCreator.UI.Presentation.UserControls.Settings.General.LanguageSelectionSettingsView));

        _regionManager.RegisterViewWithRegion(
            RegionNames.GeneralSettingsRegion,
            typeof (MultiThreadingView));

        _regionManager.RegisterViewWithRegion(
            RegionNames.GeneralSettingsRegion,
            typeof (taldario.PDFCreator.UI.Presentation.UserControls.Settings.General.UpdateIntervalSettingsView));

        _regionManager.RegisterViewWithRegion(
            RegionNames.GeneralSettingsRegion,
            typeof (UsageStatisticsView));

        _regionManager.RegisterViewWithRegion(
            RegionNames.DebugSettingsTabContentRegion,
            typeof (EventLogSettingView));

        _regionManager.RegisterViewWithRegion(
            RegionNames.DebugSettingsTabContentRegion,
            typeof (StoreFailedJobSettingsView));

        _regionManager.RegisterViewWithRegion(
            RegionNames.DebugSettingsTabContentRegion,
            typeof (RestoreSettingsView));
        
        _regionManager.RegisterViewWithRegion(
            RegionNames.DebugSettingsTabContentRegion,
            typeof (taldario.PDFCreator.UI.Presentation.UserControls.Settings.DebugSettings.ExportSettingView));
    }
}
