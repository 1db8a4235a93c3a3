/*
 * Default English texts for the printer dialogs. FormatAskDeletePrinter puts the name in single
 * quotes, so "Server2" gives "Do you want to delete the printer 'Server2'?". InvalidPrinterName is
 * the message that the name validation shows in the input dialog.
 */
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.Assistants
{
    public class PrinterAssistantTranslation : ITranslatable
    {
        public string AddPrinterTitle { get; private set; } = "Add printer";
        public string RenamePrinterTitle { get; private set; } = "Rename printer";
        public string DeletePrinterTitle { get; private set; } = "Delete printer";
        public string PrinterName { get; private set; } = "Printer name:";
        public string InvalidPrinterName { get; private set; } = "The name is empty or a printer with this name already exists.";
        public string DontDeleteLastPrinter { get; private set; } = "The last printer cannot be deleted.";
        private string AskDeletePrinter { get; set; } = "Do you want to delete the printer '{0}'?";
        public string FormatAskDeletePrinter(string printerName) => string.Format(AskDeletePrinter, printerName);
    }
}
