/*
 * Adds a printer through the printer assistant and maps the new printer to the currently selected
 * profile. The command can always run. When the assistant returns a usable name, the new mapping
 * is appended to the current printer mapping collection.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using taldario.Obsidian;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreator.UI.Presentation.Assistants;

namespace taldario.PDFCreatorServer.UI.Presentation.Commands.PrinterCommands
{
    public class AddPrinterAsyncCommand : AsyncCommandBase
    {
        private readonly ISelectedProfileProvider _selectedProfileProvider;
        private readonly ICurrentSettings<ObservableCollection<PrinterMapping>> _currentSettingsProvider;
        private readonly IPrinterAssistant _printerAssistant;

        public AddPrinterAsyncCommand(ISelectedProfileProvider selectedProfileProvider, ICurrentSettings<ObservableCollection<PrinterMapping>> currentSettingsProvider, IPrinterAssistant printerAssistant)
        {
            _selectedProfileProvider = selectedProfileProvider;
            _currentSettingsProvider = currentSettingsProvider;
            _printerAssistant = printerAssistant;
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override async Task ExecuteAsync(object parameter)
        {
            var printerName = await _printerAssistant.AddPrinter();
            // A null, empty or whitespace-only name from the assistant means no printer was added,
            // so the mappings stay untouched.
            if (string.IsNullOrWhiteSpace(printerName))
                return;

            // The new printer is tied to the Guid of whichever profile is selected when the
            // command runs.
            var printerMapping = new PrinterMapping(printerName, _selectedProfileProvider.SelectedProfile.Guid);
            _currentSettingsProvider.Settings.Add(printerMapping);
        }
    }
}
