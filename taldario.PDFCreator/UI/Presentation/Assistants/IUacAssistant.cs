/*
 * Declares printer add, rename and delete actions and a check for the helper tool; each method
 * answers with a bool.
 */
namespace taldario.PDFCreator.UI.Presentation.Assistants
{
    public interface IUacAssistant
    {
        bool CheckForPrinterHelper();
        bool AddPrinter(string printerName, bool singlePort);
        bool AddPrinters(string[] printerNames, bool singlePort);
        bool RenamePrinter(string oldName, string newName);
        bool DeletePrinter(string printerName);
        bool DeletePrinter(string[] printerNames);
    }
}
