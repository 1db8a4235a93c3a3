/*
 * Deletes an installed printer and drops its mapping from the current printer mappings. The
 * command can run only for a string parameter that matches a mapped printer name. It re-checks
 * this whenever the settings change or the mapping collection changes. After a successful removal
 * it raises a static event.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using taldario.Obsidian;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.UI.Presentation.Assistants;
using taldario.PDFCreator.UI.Presentation;

namespace taldario.PDFCreatorServer.UI.Presentation.Commands.PrinterCommands
{
    public class RemovePrinterAsyncCommand : AsyncCommandBase
    {
        private readonly ICurrentSettingsProvider _currentSettingsProvider;
        private readonly ICurrentSettings<ObservableCollection<PrinterMapping>> _printerMapProvider;
        private readonly IPrinterAssistant _printerAssistant;

        /// <summary>
        /// Static, so handlers hear removals made through any instance of this command.
        /// </summary>
        public static event EventHandler OnPrinterChanged;

        public RemovePrinterAsyncCommand(ICurrentSettingsProvider currentSettingsProvider, ICurrentSettings<ObservableCollection<PrinterMapping>> printerMapProvider, IPrinterAssistant printerAssistant)
        {
            _currentSettingsProvider = currentSettingsProvider;
            _printerMapProvider = printerMapProvider;
            _printerAssistant = printerAssistant;
            _currentSettingsProvider.SettingsChanged += (sender, args) => RaiseCanExecuteChanged();
            if (_printerMapProvider?.Settings != null)
            {
                // Re-evaluates CanExecute whenever mappings are added, removed or replaced, so the
                // command follows the list.
                _printerMapProvider.Settings.CollectionChanged += (sender, args) => RaiseCanExecuteChanged();
            }
        }

        public override bool CanExecute(object parameter)
        {
            // A null or non-string parameter makes the command unavailable.
            var printerName = parameter as string;
            if (printerName == null)
                return false;

            return _printerMapProvider.Settings.Any(pm => pm.PrinterName == printerName);
        }

        public override async Task ExecuteAsync(object parameter)
        {
            // The direct cast relies on CanExecute having already allowed only string parameters.
            var printerName = (string) parameter;

            var result = await _printerAssistant.DeletePrinter(printerName, 2);
            // Only the first mapping with this printer name is found and removed.
            var pm = _printerMapProvider.Settings.FirstOrDefault(x => x.PrinterName == printerName);

            // The mapping is removed and the event raised only when the assistant reports success
            // and a mapping exists. Otherwise the list and listeners are left alone.
            if (result && pm != null)
            {
                _printerMapProvider.Settings.Remove(pm);
                OnPrinterChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
