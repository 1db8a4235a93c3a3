/*
 * Imports server settings from an INI file and stores them, as the server-specific hooks of a
 * shared INI assistant base class. The load hook asks the INI loader for settings and acts only
 * when they come back as a ServerSettings object. It validates them first and stops with a warning
 * if they are invalid. It then aligns the printer mappings with the installed printers, cleans up
 * the queue action order, and saves through the settings manager. The second hook hands back
 * whatever Copy returns for the provider's current settings.
 */
using taldario.DataStorage;
using taldario.DataStorage.Storage;
using taldario.Obsidian;
using taldario.Obsidian.Trigger;
using taldario.PDFCreator.Conversion.ActionsInterface;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Printing.Printer;
using taldario.PDFCreator.Core.SettingsManagement.SettingsLoading;
using taldario.PDFCreator.Core.SettingsManagementInterface;
using taldario.PDFCreator.UI.Presentation.Assistants;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.Service.Settings;
using System.Threading.Tasks;

namespace taldario.PDFCreatorServer.UI.Presentation.Assistant
{
    public class ServerIniSettingsAssistant : IniSettingsAssistantBase
    {
        private readonly IServerSettingsProvider _serverSettingsProvider;
        private readonly IIniSettingsLoader _iniLoader;
        private readonly IActionOrderHelper _actionOrderHelper;
        private readonly IServerSettingsManager _settingsManager;

        public ServerIniSettingsAssistant(IInteractionInvoker interactionInvoker, IInteractionRequest interactionRequest, ITranslationUpdater translationUpdater,
            IServerSettingsProvider serverSettingsProvider, IIniSettingsLoader iniLoader, IDataStorageFactory dataStorageFactory, IPrinterProvider printerProvider, IUacAssistant uacAssistant, IActionOrderHelper actionOrderHelper, IServerSettingsManager settingsManager) :
            base(printerProvider, uacAssistant, interactionInvoker, interactionRequest, dataStorageFactory, translationUpdater)
        {
            _serverSettingsProvider = serverSettingsProvider;
            _iniLoader = iniLoader;
            _actionOrderHelper = actionOrderHelper;
            _settingsManager = settingsManager;
        }

        protected override string ProductName => "PDFCreator Server";

        /// <summary>
        /// Returns false only when validation fails. If the loader returns anything other than
        /// ServerSettings, including null, the pattern test is false, nothing is saved, and the
        /// method still returns true.
        /// </summary>
        protected override async Task<bool> DoLoadIniSettings(string fileName)
        {
            var importedSettings = _iniLoader.LoadIniSettings(fileName);
            if (importedSettings is ServerSettings settings)
            {
                // Validation comes before any change, so invalid settings never reach the printer
                // sync or the save.
                if (!_serverSettingsProvider.CheckValidSettings(settings))
                {
                    await DisplayInvalidSettingsWarning();
                    return false;
                }

                // This is awaited, so any printer query finishes before the order cleanup and the
                // save. The saved mappings then reflect its outcome.
                await SyncPrinterMappingWithInstalledPrintersQuery(settings.ApplicationSettings.PrinterMappings);

                // The action order is cleaned up before saving, so the stored queues already carry
                // the adjusted order.
                _actionOrderHelper.CleanUpAndEnsureValidOrder(settings.Queues);
                _settingsManager.SaveSettings(settings);
            }

            return true;
        }

        protected override ISettings GetSettingsCopy()
        {
            return _serverSettingsProvider.Settings.Copy();
        } 
    }
}
