/*
 * Keeps two kinds of state across a session. The first is a copy of the performance test settings
 * as last loaded or saved, used to detect unsaved preset changes. The second is a backup file of
 * the PDFCreator server settings. LoadSettings must run before CheckForChangesInPresets, because
 * the comparison uses the static copy it sets. BackUpExistingSettings writes the server settings
 * to an ini file. RestoreSettings reads that file back, deletes every PDFCreator printer, re-adds
 * the backed-up printer mappings and writes the settings back to the server's storage.
 */
using System.Windows;
using taldario.DataStorage.Storage;
using taldario.PDFCreator.Server.PerformanceTest.Settings;

namespace taldario.PDFCreator.Server.PerformanceTest
{
    public static class PerformanceTestSettingsManager
    {
        private static PerformanceTestSettings _settingsCopy;

        public static PerformanceTestSettings LoadSettings()
        {
            var settings = new PerformanceTestSettings(new IniStorage());
            settings.LoadData("PerformanceTestSettings.ini");

            _settingsCopy = settings.Copy();

            return settings;
        }

        public static bool SaveSettings(PerformanceTestSettings settings)
        {
            if (!settings.SaveData("PerformanceTestSettings.ini"))
                return false;
            // The baseline moves only after a successful save, so a failed save still counts as
            // unsaved changes.
            _settingsCopy = settings.Copy();
            return true;
        }

        public static bool CheckForChangesInPresets(PerformanceTestSettings settings)
        {
            return !_settingsCopy.Equals(settings);
        }

        public static void BackUpExistingSettings()
        {
            var settingsManager = new SettingsManager();
            settingsManager.LoadSettings();
            settingsManager.Settings.SaveData(new IniStorage(), "PDFCreator_Server_Settings.ini");
        }

        public static void RestoreSettings()
        {
            var serverSettings = new Server.Settings.Settings(new IniStorage());

            serverSettings.LoadData("PDFCreator_Server_Settings.ini");

            // All printers are removed before the mappings are re-added, so the result matches the
            // backup; a printer present in both is deleted and then added again.
            RemoveExistingPrinters();

            RestorePrinters(serverSettings.GeneralSettings.PrinterMappings);

            var settingsManager = new SettingsManager();
            serverSettings.SaveData(settingsManager.Storage, "");
        }

        private static void RemoveExistingPrinters()
        {
            var printerHelper = new Shared.Helper.PrinterHelper();

            var printerNames = printerHelper.GetPDFCreatorPrinters();
            foreach (string printer in printerNames)
            {
                var uacAssistant = new Shared.Assistants.UacAssistant();
                uacAssistant.DeletePrinter(printer);
            }
        }

        private static void RestorePrinters(System.Collections.Generic.IList<Server.Settings.PrinterMapping> printerMappings)
        {
            foreach (var printerMapping in printerMappings)
            {
                var uacAssistant = new Shared.Assistants.UacAssistant();
                uacAssistant.AddPrinter(printerMapping.PrinterName);
            }
        }
    }
}
