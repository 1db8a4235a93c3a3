using System.Collections.Generic;

namespace taldario.PDFCreator.Core.Printing.Printer
{
    public interface IPrinterProvider
    {
        /// <summary>
        /// Names of the installed printers that print to a pdfcmon port.
        /// </summary>
        ICollection<string> GetPDFCreatorPrinters();
    }
}
