/*
 * Asks for a printer name in an input dialog that validates the text, then has the UAC assistant
 * add or rename the printer. The new name, or null when the user cancels or the UAC step fails, is
 * returned. Deleting needs at least two printers and a Yes answer. Texts come from _translation,
 * which the translation updater keeps current.
 */
using System.Threading.Tasks;
using taldario.Obsidian.Trigger;
using taldario.PDFCreator.Core.Printing.Printer;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Interactions.Enums;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;

namespace taldario.PDFCreator.UI.Presentation.Assistants
{
    /// <summary>
    /// Asks the user for printer names and adds, renames and deletes printers through the UAC
    /// assistant. A printer name must not be taken by an installed printer.
    /// </summary>
    public class PrinterAssistant : IPrinterAssistant
    {
        private readonly IInteractionRequest _interactionRequest;
        private readonly IUacAssistant _uacAssistant;
        private readonly IPrinterHelper _printerHelper;
        private PrinterAssistantTranslation _translation = new PrinterAssistantTranslation();

        public PrinterAssistant(IInteractionRequest interactionRequest, IUacAssistant uacAssistant, IPrinterHelper printerHelper, ITranslationUpdater translationUpdater)
        {
            _interactionRequest = interactionRequest;
            _uacAssistant = uacAssistant;
            _printerHelper = printerHelper;
            translationUpdater.RegisterAndSetTranslation(f => _translation = f.UpdateOrCreateTranslation(_translation));
        }

        /// <summary>
        /// A name is valid when it is neither null nor whitespace and is not in the list of
        /// installed printers; the message is null only for a valid name.
        /// </summary>
        private InputValidation IsValidPrinterName(string printerName)
        {
            var isValid = !string.IsNullOrWhiteSpace(printerName) && !_printerHelper.GetPDFCreatorPrinters().Contains(printerName);
            return new InputValidation(isValid, isValid ? null : _translation.InvalidPrinterName);
        }

        private async Task<string> AskPrinterName(string title, string proposedName)
        {
            // The dialog opens with the proposed name filled in and uses IsValidPrinterName to
            // check what the user types.
            var interaction = new InputInteraction(title, _translation.PrinterName, IsValidPrinterName) { InputText = proposedName };
            await _interactionRequest.RaiseAsync(interaction);
            // Any outcome other than Success gives null, which callers treat as a cancel.
            return interaction.Success ? interaction.InputText : null;
        }

        public async Task<string> AddPrinter()
        {
            // The proposed name comes from the printer helper, based on "PDFCreator Server".
            var printerName = await AskPrinterName(_translation.AddPrinterTitle, _printerHelper.CreateValidPrinterName("PDFCreator Server"));
            // A cancel returns null without calling the UAC assistant; a failed add also returns
            // null.
            if (printerName == null || !_uacAssistant.AddPrinter(printerName, true))
                return null;
            return printerName;
        }

        public async Task<string> RenamePrinter(string printerName)
        {
            var newName = await AskPrinterName(_translation.RenamePrinterTitle, printerName);
            // An unchanged name also gives null, and then the UAC assistant is not called.
            if (newName == null || newName == printerName || !_uacAssistant.RenamePrinter(printerName, newName))
                return null;
            return newName;
        }

        public async Task<bool> DeletePrinter(string printerName, int numPrinters)
        {
            // With 0 or 1 printers, for example numPrinters 1, an error is shown and false is
            // returned without asking the user.
            if (numPrinters < 2)
            {
                await _interactionRequest.RaiseAsync(new MessageInteraction(_translation.DontDeleteLastPrinter, _translation.DeletePrinterTitle, MessageOptions.OK, MessageIcon.Error));
                return false;
            }
            var interaction = new MessageInteraction(_translation.FormatAskDeletePrinter(printerName), _translation.DeletePrinterTitle, MessageOptions.YesNo, MessageIcon.Question);
            await _interactionRequest.RaiseAsync(interaction);
            // DeletePrinter runs only after a Yes, and the result is true only if it succeeds.
            return interaction.Response == MessageResponse.Yes && _uacAssistant.DeletePrinter(printerName);
        }
    }
}
