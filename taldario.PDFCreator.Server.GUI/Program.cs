/*
 * Takes a named process-wide mutex, builds a SimpleInjector container and a Prism-based WPF
 * application on it, then runs the application until it shuts down. Exceptions from startup, from
 * any AppDomain thread and from the WPF dispatcher all go to HandleException. HandleException
 * shows the plain message box only until StartApplication has created the static error report
 * helper, and the report dialog after that. The setup order matters: registrations come before
 * application.Initialize, and InitApplication comes before Run, because OnStartup uses the app
 * start object given there.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using taldario.Communication;
using taldario.Obsidian.Interaction;
using taldario.PDFCreator.Conversion.Settings.Enums;
using taldario.PDFCreator.Core.Services;
using taldario.PDFCreator.Core.Services.Logging;
using taldario.PDFCreator.ErrorReport;
using taldario.PDFCreator.Server.GUI.Services;
using taldario.PDFCreator.Server.GUI.Startup;
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreator.UI.Presentation.Help;
using taldario.PDFCreator.Utilities;
using taldario.PDFCreatorServer.Service.ServiceCore.Helper;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using SimpleInjector;

namespace taldario.PDFCreator.Server.GUI;

public class Program
{
    /// <summary>
    /// Null until StartApplication has set up logging and the container; HandleException checks it
    /// to choose between the report dialog and a message box.
    /// </summary>
    private static ErrorReportHelper _errorReportHelper;
    /// <summary>
    /// Every instance of this program uses this same name for the mutex taken in Main.
    /// </summary>
    private const string GlobalMutexName = "PDFCreatorServer-558714d1-ab51-424b-b7cf-4e78c0f3f9eb";

    [STAThread]
    public static void Main(string[] args)
    {
        // The mutex is taken before anything else; a second instance goes on without it to the
        // startup conditions. It is released in the finally block even when startup throws.
        var globalMutex = AcquireGlobalMutex();
        try
        {
            StartApplication(args);
        }
        catch (Exception ex)
        {
            HandleException(ex);
        }
        finally
        {
            globalMutex.Release();
        }
    }

    private static int StartApplication(string[] args)
    {
        // Registered first, so an unhandled exception on any thread during the rest of setup also
        // reaches HandleException.
        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

        var container = new Container();
        var bootstrapper = new ServerUiBootstrapper();
        var application = new SimpleInjectorPrismApplication(container);

        // These registrations run before Initialize, because Initialize makes Prism call
        // CreateContainerExtension and RegisterRequiredTypes, which add to this same container.
        bootstrapper.ConfigureContainer(container);
        bootstrapper.RegisterInteractions();
        bootstrapper.RegisterPrismNavigation(container);

        application.Initialize();

        // Each call resolves a fresh InteractionHostWindow from the container and puts the given
        // content into it.
        ViewRegistry.WindowFactory = new DelegateWindowFactory(content =>
        {
            var window = container.GetInstance<InteractionHostWindow>();
            window.Content = content;
            return window;
        });

        // Container verification runs only under a debugger.
        if (Debugger.IsAttached)
            container.Verify(VerificationOption.VerifyOnly);

        new ServerStartupSingletonInitializer(container).Init();

        LoggingHelper.InitFileLogger("PDFCreatorServer", LoggingLevel.Debug, null);

        var inMemoryLogger = new InMemoryLogger(100);
        inMemoryLogger.Register();

        var assembly = typeof(Program).Assembly;
        // From here on, HandleException shows the error report, which draws on the in-memory
        // logger created above.
        _errorReportHelper = new ErrorReportHelper(inMemoryLogger, new AssemblyHelper(assembly), container.GetInstance<ErrorHelper>());

        var helpCommandHandler = container.GetInstance<HelpCommandHandler>();

        container.GetInstance<IErrorHandlingHelper>().StartWatchingLogDirectory();

        var appStartFactory = new AppStartFactory(new SimpleInjectorAppStartResolver(container));
        // The factory uses the resolver to take the IAppStart implementation for these arguments
        // from the container.
        var appStart = appStartFactory.CreateApplicationStart(args);

        var serverSettingsManager = container.GetInstance<IServerSettingsManager>();
        application.InitApplication(appStart, helpCommandHandler, serverSettingsManager);

        // Attached just before Run, so dispatcher exceptions raised while the application runs are
        // routed to HandleException.
        application.DispatcherUnhandledException += Application_DispatcherUnhandledException;
        // Blocks until one of the Shutdown calls in OnStartup ends the message loop.
        return application.Run();
    }

    private static GlobalMutex AcquireGlobalMutex()
    {
        var globalMutex = new GlobalMutex(GlobalMutexName);
        globalMutex.Acquire();
        return globalMutex;
    }

    private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        HandleException((Exception)e.ExceptionObject);
    }

    private static void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        // Marking the exception handled stops WPF from rethrowing it and ending the process before
        // the report is shown.
        e.Handled = true;
        HandleException(e.Exception);
    }

    private static void HandleException(Exception exception)
    {
        if (_errorReportHelper != null)
        {
            _errorReportHelper.ShowErrorReport(exception);
            return;
        }

        // The null-conditional call keeps this fallback working even with a null exception.
        MessageBox.Show("Error: " + exception?.ToString(), "PDFCreator Server");
    }
}
