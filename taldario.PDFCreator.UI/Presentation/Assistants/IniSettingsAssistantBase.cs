/*
 * Lets the user pick an ini file through the standard Windows file dialogs, then loads it through
 * the derived class or saves a copy of the settings to it. Derived classes supply the product
 * name, the load step and the settings copy. They can also show an invalid-settings warning and
 * reconcile printer mappings with the installed printers. Texts come from _translation, which the
 * translation updater replaces when the language changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using taldario.DataStorage;
using taldario.DataStorage.Storage;
using taldario.Obsidian;
using taldario.Obsidian.Trigger;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Printing.Printer;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Interactions.Enums;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;

namespace taldario.PDFCreator.UI.Presentation.Assistants
{
    /// <summary>
    /// Loads settings from an ini file and saves the current settings into one.
    /// </summary>
    public abstract class IniSettingsAssistantBase : IIniSettingsAssistant
    {
        private readonly IPrinterProvider _printerProvider;
        private readonly IUacAssistant _uacAssistant;
        private readonly IInteractionRequest _interactionRequest;
        private readonly IDataStorageFactory _dataStorageFactory;
        /// <summary>
        /// Holds the English defaults until the updater's setter replaces this instance.
        /// </summary>
        private IniSettingsTranslation _translation = new IniSettingsTranslation();

        protected IniSettingsAssistantBase(IPrinterProvider printerProvider, IUacAssistant uacAssistant, IInteractionInvoker interactionInvoker,
            IInteractionRequest interactionRequest, IDataStorageFactory dataStorageFactory, ITranslationUpdater translationUpdater)
        {
            _printerProvider = printerProvider;
            _uacAssistant = uacAssistant;
            _interactionRequest = interactionRequest;
            _dataStorageFactory = dataStorageFactory;
            // TranslationUpdater and DesignTimeTranslationUpdater both call this setter at once,
            // so _translation is already current when the constructor returns.
            translationUpdater.RegisterAndSetTranslation(f => _translation = f.UpdateOrCreateTranslation(_translation));
        }

        protected abstract string ProductName { get; }
        protected abstract Task<bool> DoLoadIniSettings(string fileName);
        protected abstract ISettings GetSettingsCopy();

        /// <summary>
        /// The part before the bar is the label and the part after it is the pattern; ProductName
        /// "PDFCreator" gives "PDFCreator settings (*.ini)|*.ini".
        /// </summary>
        private string Filter => ProductName + " settings (*.ini)|*.ini";

        public async Task<bool> LoadIniSettings()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = Filter };
            // ShowDialog returns a nullable bool, so both false and null count as a cancel and
            // nothing is loaded.
            if (dialog.ShowDialog() != true)
                return false;
            // The derived class reads the file and decides whether the load succeeded.
            return await DoLoadIniSettings(dialog.FileName);
        }

        public bool SaveIniSettings()
        {
            // Proposes ProductName plus ".ini" as the file name.
            var dialog = new Microsoft.Win32.SaveFileDialog { Filter = Filter, FileName = ProductName + ".ini" };
            if (dialog.ShowDialog() != true)
                return false;
            // The settings copy is written into ini storage at the chosen path; true is returned
            // only after that write returns.
            GetSettingsCopy().SaveData(_dataStorageFactory.BuildIniStorage(dialog.FileName));
            return true;
        }

        /// <summary>
        /// Shows a warning with only an OK button; the task completes when the dialog is closed.
        /// </summary>
        protected Task DisplayInvalidSettingsWarning()
        {
            return _interactionRequest.RaiseAsync(new MessageInteraction(_translation.InvalidSettings, _translation.InvalidSettingsTitle, MessageOptions.OK, MessageIcon.Warning));
        }

        /// <summary>
        /// Printers of the mappings that are not installed are added when the user agrees;
        /// otherwise their mappings are dropped.
        /// </summary>
        protected async Task SyncPrinterMappingWithInstalledPrintersQuery(IList<PrinterMapping> printerMappings)
        {
            // Worked example: mappings name printers A, B, B and C, and only A is installed.
            // Missing is then B and C, because Distinct drops the second B. If the user answers
            // Yes and AddPrinters succeeds, all four mappings stay. Otherwise the three mappings
            // naming B or C are removed. An answer of No short-circuits, so AddPrinters is not
            // called.
            var installed = _printerProvider.GetPDFCreatorPrinters();
            var missing = printerMappings.Select(m => m.PrinterName).Where(p => !installed.Contains(p)).Distinct().ToArray();
            // With nothing missing no question is asked.
            if (missing.Length == 0)
                return;
            var interaction = new MessageInteraction(_translation.FormatMissingPrinters(missing), _translation.MissingPrintersTitle, MessageOptions.YesNo, MessageIcon.Question);
            await _interactionRequest.RaiseAsync(interaction);
            if (interaction.Response == MessageResponse.Yes && _uacAssistant.AddPrinters(missing, true))
                return;
            // ToList takes the matches first, because removing from printerMappings while the
            // Where query still enumerates it would break the enumeration.
            foreach (var mapping in printerMappings.Where(m => missing.Contains(m.PrinterName)).ToList())
                printerMappings.Remove(mapping);
        }
    }
}
