using taldario.PDFCreator.UI.Presentation.Helper;
using CommunicationClient;
using SimpleInjector;
using taldario.PDFCreatorServer.UI.Presentation.Views.RunningThreads;

namespace taldario.PDFCreator.Server.GUI
{
    public class ServerStartupSingletonInitializer : IStartupInitializer
    {
        private readonly Container _container;

        public ServerStartupSingletonInitializer(Container container)
        {
            _container = container;
        }

        /// <summary>
        /// Resolving these services here forces their creation at startup instead of on first use;
        /// the results are deliberately discarded.
        /// </summary>
        public void Init()
        {
            // Settings change listeners only receive announcements raised after this instance
            // exists.
            _container.GetInstance<ISettingsChanged>();
            _container.GetInstance<ICommunicationClientController>();
            // The login reply with the running jobs comes as soon as the link to the service
            // starts, so the thread rows listen from here on.
            _container.GetInstance<IServerThreadStateManager>();
        }
    }
}
