/*
 * Loads and saves the test's own settings in an INI file and keeps a snapshot to tell whether the
 * user has unsaved edits. Separately, it backs up the server's live settings before a test and
 * afterwards puts back the printers and registry settings. BackUpExistingSettings must run before
 * RestoreSettings, and LoadSettings or SaveSettings before CheckForChangesInPresets.
 */
using System.Collections.Generic;
using taldario.DataStorage;
using taldario.DataStorage.Storage;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Printing.Printer;
using taldario.PDFCreator.Core.SettingsManagementInterface;
using taldario.PDFCreator.UI.Presentation.Assistants;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.Service.ServiceCore.Wrapper;
using taldario.PDFCreatorServer.Service.Settings;

namespace taldario.PDFCreatorServer.PerformanceTest
{
    public class PerformanceTestSettingsManager
    {
        /// <summary>
        /// Static, so every manager instance shares one baseline for change detection.
        /// </summary>
        private static PerformanceTestSettings _settingsCopy;
        private readonly IServerSettingsLoader _serverSettingsLoader;
        private readonly IUacAssistant _uacAssistant;
        private readonly IPrinterHelper _printerHelper;
        private ServerSettings _originalSettings;

        public PerformanceTestSettingsManager(
            IServerSettingsLoader serverSettingsLoader, 
            IUacAssistant uacAssistant, 
            IPrinterHelper printerHelper)
        {
            _serverSettingsLoader = serverSettingsLoader;
            _uacAssistant = uacAssistant;
            _printerHelper = printerHelper;
        }

        /// <summary>
        /// The result of LoadData is ignored. If reading fails, the defaults and any values read
        /// before the failure are returned, and they also become the baseline.
        /// </summary>
        public PerformanceTestSettings LoadSettings()
        {
            IniStorage storage = new IniStorage("PerformanceTestSettings.ini");
            PerformanceTestSettings settings = new PerformanceTestSettings();
            settings.LoadData(storage);

            _settingsCopy = settings.Copy();

            return settings;
        }

        public bool SaveSettings(PerformanceTestSettings settings)
        {
            IStorage storage = new DataStorageFactory().BuildIniStorage("PerformanceTestSettings.ini");
            // After saving, the saved state becomes the new baseline for change detection; a
            // failed save leaves the changes unsaved.
            if (!settings.SaveData(storage))
                return false;
            _settingsCopy = settings.Copy();
            return true;
        }

        /// <summary>
        /// Returns true if there are unsaved changes to the presets file
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        public bool CheckForChangesInPresets(PerformanceTestSettings settings)
        {
            // Compares against the last loaded or saved snapshot, general settings included. Until
            // one of those has run, the snapshot is null and this call throws.
            return !_settingsCopy.Equals(settings);
        }

        /// <summary>
        /// Copies the loaded settings so later edits to the loaded object cannot change the backup.
        /// </summary>
        public void BackUpExistingSettings()
        {
            _originalSettings = _serverSettingsLoader.LoadSettings().Copy();
        }

        /// <summary>
        /// Restore queue settings and printers to state before PerformanceTest
        /// </summary>
        public void RestoreSettings()
        {
            // All current PDFCreator printers are removed first, then the printers named in the
            // backed-up mappings are re-added, and only then is the old configuration written back
            // to the registry.
            RemoveExistingPrinters();
            RestorePrinters(_originalSettings.ApplicationSettings.PrinterMappings);

            _serverSettingsLoader.SaveSettingsInRegistry(_originalSettings);
        }

        private void RemoveExistingPrinters()
        {
            var existingPrinters = _printerHelper.GetPDFCreatorPrinters();

            foreach (var printer in existingPrinters)
            {
                _uacAssistant.DeletePrinter(printer);
            }
        }

        private void RestorePrinters(IList<PrinterMapping> printerMappings)
        {
            foreach (var printerMapping in printerMappings)
            {
               _uacAssistant.AddPrinter(printerMapping.PrinterName, true);
            }
        }
    }
}
