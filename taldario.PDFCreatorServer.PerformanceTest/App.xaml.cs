using System.Windows;
using CommonServiceLocator;
using CommunicationClient;
using taldario.PDFCreator.Core.ServiceLocator;
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreator.UI.Presentation.Help;
using taldario.PDFCreator.UI.PrismHelper.Prism.SimpleInjector;
using taldario.PDFCreatorServer.PerformanceTest.GUI;
using taldario.Obsidian.Interaction;
using SimpleInjector;

namespace taldario.PDFCreatorServer.PerformanceTest
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private readonly MainWindow _mainWindow;
        private readonly HelpCommandHandler _helpCommandHandler;

        public App()
        {
            var container = new Container();
            // Lifestyle mismatch checks are turned off so that Verify below does not fail on
            // registrations whose lifestyles do not match.
            container.Options.SuppressLifestyleMismatchVerification = true;
            // The windows and view models are not registered: the container creates them as they are asked for.
            container.Options.ResolveUnregisteredConcreteTypes = true;

            var bootstrapper = new PerformanceTestBootstrapper();
            bootstrapper.ConfigureContainer(container);

            // Verify runs after all registrations and before the first resolve, because
            // SimpleInjector rejects registrations once the container is in use.
            container.Verify();

            ServiceLocator.SetLocatorProvider(() => new SimpleInjectorServiceLocator(container));
            // The message and input dialogs take their view models from here, as in the admin GUI.
            RestrictedServiceLocator.Current = new WhitelistedServiceLocator(container);
            // Created now, so settings saved by the tool make the running service reload them.
            container.GetInstance<ICommunicationClientController>();
            // Each interaction view gets a new InteractionHostWindow from the container, with the
            // view as its content.
            ViewRegistry.WindowFactory = new DelegateWindowFactory(content =>
            {
                var window = container.GetInstance<InteractionHostWindow>();
                window.Content = content;

                return window;
            });

            // Both are resolved here, but the help binding is only registered at startup, before
            // the main window is shown.
            _helpCommandHandler = container.GetInstance<HelpCommandHandler>();
            _mainWindow = container.GetInstance<MainWindow>();
        }
        private void App_OnStartup(object sender, StartupEventArgs e)
        {
            _helpCommandHandler.RegisterHelpCommandBinding();
            _mainWindow.Show();
        }
    }
}
