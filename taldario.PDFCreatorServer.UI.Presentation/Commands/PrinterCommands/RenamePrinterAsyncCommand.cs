/*
 * Renames a printer through the printer assistant and updates its mapping in the current printer
 * mappings. The command can run only for a string parameter that names a mapped printer. Its
 * availability is re-checked when the settings or the mapping collection change.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using taldario.Obsidian;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreator.UI.Presentation.Assistants;

namespace taldario.PDFCreatorServer.UI.Presentation.Commands.PrinterCommands
{
    /// <summary>
    /// Renames an installed printer and puts a mapping with the new name in the old one's place.
    /// </summary>
    public class RenamePrinterAsyncCommand : AsyncCommandBase
    {
        private readonly ICurrentSettingsProvider _currentSettingsProvider;
        private readonly ICurrentSettings<ObservableCollection<PrinterMapping>> _printerMappingProvider;
        private readonly IPrinterAssistant _printerAssistant;

        public RenamePrinterAsyncCommand(ICurrentSettingsProvider currentSettingsProvider,
            ICurrentSettings<ObservableCollection<PrinterMapping>> printerMappingProvider, IPrinterAssistant printerAssistant)
        {
            _currentSettingsProvider = currentSettingsProvider;
            _printerMappingProvider = printerMappingProvider;
            _printerAssistant = printerAssistant;
            // Both subscriptions make the command re-evaluate CanExecute when the settings are
            // reloaded or the mapping list changes.
            _currentSettingsProvider.SettingsChanged += (sender, args) => RaiseCanExecuteChanged();
            _printerMappingProvider.Settings.CollectionChanged += (sender, args) => RaiseCanExecuteChanged();
        }

        public override bool CanExecute(object parameter)
        {
            var printerName = parameter as string;
            if (printerName == null)
                return false;

            // Printer names are compared with ordinal equality, so the case must match exactly.
            return _printerMappingProvider.Settings.Any(pm => pm.PrinterName == printerName);
        }

        public override async Task ExecuteAsync(object parameter)
        {
            var printerName = (string) parameter;

            // A null or empty result means the rename did not happen, and the mapping is left as
            // it is.
            var newPrinterName = await _printerAssistant.RenamePrinter(printerName);
            // If several mappings share the name, only the first is replaced.
            var pm = _printerMappingProvider.Settings.FirstOrDefault(x => x.PrinterName == printerName);

            // Example: with mappings [A, B], renaming B to C puts a mapping (C, B's profile Guid)
            // at index 1. The order is kept and the profile link is unchanged.
            if (!string.IsNullOrEmpty(newPrinterName) && pm != null)
            {
                // A new object, so the lists of printers show the new name.
                _printerMappingProvider.Settings[_printerMappingProvider.Settings.IndexOf(pm)] = new PrinterMapping(newPrinterName, pm.ProfileGuid);
            }
        }
    }
}
