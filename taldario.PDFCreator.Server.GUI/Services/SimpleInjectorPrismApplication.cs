/*
 * Prism application that runs on the program's own SimpleInjector container rather than one built
 * by Prism, and opens no shell window of its own. Program calls the constructor, then Initialize,
 * then InitApplication, then Run. OnStartup first checks the app start conditions and then runs
 * the app start object. The application ends only through an explicit Shutdown carrying an exit
 * code.
 */
using System;
using CommonServiceLocator;
using NLog;
using taldario.PDFCreator.Core.Controller.Routing;
using taldario.PDFCreator.Core.ServiceLocator;
using taldario.PDFCreator.Core.StartupInterface;
using taldario.PDFCreator.Server.GUI.Shell;
using taldario.PDFCreator.UI.Presentation.Help;
using taldario.PDFCreator.UI.PrismHelper.Prism.SimpleInjector;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using SimpleInjector;
using System.Windows;
using System.Windows.Markup;
using Prism;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;

namespace taldario.PDFCreator.Server.GUI.Services;

public class SimpleInjectorPrismApplication : PrismApplicationBase
{
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    private readonly Container _container;

    private IAppStart _appStart;
    private IServerSettingsManager _serverSettingsManager;

    public SimpleInjectorPrismApplication(Container container)
    {
        _container = container;
    }

    /// <summary>
    /// Must be called once, before Run, because OnStartup dereferences the app start object stored
    /// here.
    /// </summary>
    public void InitApplication(IAppStart appStart, HelpCommandHandler helpCommandHandler, IServerSettingsManager serverSettingsManager)
    {
        _appStart = appStart;
        _serverSettingsManager = serverSettingsManager;
        helpCommandHandler.RegisterHelpCommandBinding();
        // Closing a window does not end the application; only the Shutdown calls in OnStartup do.
        ShutdownMode = ShutdownMode.OnExplicitShutdown;
        
        RegisterXamlCulture();
    }

    protected override void OnStartup(StartupEventArgs e)
    {
        try
        {
            // A failed condition ends the application with the exception's exit code, and Run is
            // never called.
            _appStart.CheckApplicationConditions();
        }
        catch (StartupConditionFailedException ex)
        {
            _logger.Error($"Error while starting the application: {ex.Message} ({ex.ExitCode})");
            Shutdown(ex.ExitCode);
            return;
        }

        // Run is awaited on the dispatcher and its ExitCode ends the application. As an Action,
        // an exception of Run is raised on the dispatcher, so Application.Run throws it to
        // Program's handler.
        Dispatcher.Invoke(new Action(async () =>
        {
            var exitCode = await _appStart.Run();
            Shutdown((int)exitCode);
        }));
    }
    
    protected override IContainerExtension CreateContainerExtension()
    {
        // Prism resolves its services from the same container that Program configured.
        return new SimpleInjectorContainerExtension(_container);
    }

    protected override void RegisterRequiredTypes(IContainerRegistry containerRegistry)
    {
        base.RegisterRequiredTypes(containerRegistry);

        _container.RegisterSingleton<IServiceLocator, SimpleInjectorServiceLocator>();


        // The same locator instance is published as the static current locator and registered as
        // the singleton, so both paths return one object.
        var serviceLocator = new WhitelistedServiceLocator(_container);
        RestrictedServiceLocator.Current = serviceLocator;
        _container.RegisterSingleton<IWhitelistedServiceLocator>(() => serviceLocator);

        _container.RegisterSingleton<IServerShellManager, ServerShellManager>();

        _container.RegisterSingleton<IRegionNavigationContentLoader, RegionNavigationContentLoader>();
    }

    /// <summary>
    /// No extra Prism registrations; everything is already in the container.
    /// </summary>
    protected override void RegisterTypes(IContainerRegistry containerRegistry) { }
    private void RegisterXamlCulture()
    {
        // WPF elements otherwise format with en-US; this applies the current culture.
        // OverrideMetadata throws if run twice for the same type, so InitApplication may run only
        // once.
        FrameworkElement.LanguageProperty.OverrideMetadata(
            typeof (FrameworkElement),
            new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag)));
    }

    protected override Window CreateShell()
    {
        // Returning null means Prism opens no main window; the server shell is shown later by
        // ServerShellManager on its own thread.
        return null; // no shell needed!
    }
}
