/*
 * Adds, renames and deletes printers, returning the resulting name or whether it worked.
 */
using System.Threading.Tasks;

namespace taldario.PDFCreator.UI.Presentation.Assistants
{
    public interface IPrinterAssistant
    {
        Task<string> AddPrinter();
        Task<string> RenamePrinter(string printerName);
        Task<bool> DeletePrinter(string printerName, int numPrinters);
    }
}
