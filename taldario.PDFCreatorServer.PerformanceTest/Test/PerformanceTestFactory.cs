/*
 * Builds PerformanceTest instances. Each gets the folder provider, UAC assistant, settings manager
 * and printer provider held here, plus the preset and general settings passed to the call.
 */
using taldario.PDFCreator.UI.Presentation.Assistants;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.Service.ServiceCore.Wrapper;
using taldario.PDFCreator.Core.Printing.Printer;

namespace taldario.PDFCreatorServer.PerformanceTest.Test
{
    internal class PerformanceTestFactory : IPerformanceTestFactory
    {
        private readonly IServerFolderProvider _tempFolderProvider;
        private readonly IUacAssistant _uacAssistant;
        private readonly IServerSettingsManager _serverSettingsManager;
        private readonly IPrinterProvider _printerProvider;

        public PerformanceTestFactory(IServerFolderProvider tempFolderProvider, IUacAssistant uacAssistant, IServerSettingsManager serverSettingsManager, IPrinterProvider printerProvider)
        {
            _tempFolderProvider = tempFolderProvider;
            _uacAssistant = uacAssistant;
            _serverSettingsManager = serverSettingsManager;
            _printerProvider = printerProvider;
        }

        /// <summary>
        /// Each call constructs a test, which runs its setup at once: printers are replaced and the
        /// server settings are saved.
        /// </summary>
        public PerformanceTest BuildPerformanceTest(Preset preset, GeneralSettings settings)
        {
            return new PerformanceTest(preset, settings, _tempFolderProvider, _uacAssistant, _serverSettingsManager, _printerProvider);
        }

        public bool CheckSetup()
        {
            // Returns the result of the UAC assistant's CheckForPrinterHelper unchanged.
            return _uacAssistant.CheckForPrinterHelper();
        }
    }
}
