/*
 * Passes the printer listing on to PrinterProvider and builds a printer name that no listed
 * printer already uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace taldario.PDFCreator.Core.Printing.Printer
{
    public class PrinterHelper : IPrinterHelper
    {
        private readonly IPrinterProvider _printerProvider = new PrinterProvider();

        public ICollection<string> GetPDFCreatorPrinters()
        {
            return _printerProvider.GetPDFCreatorPrinters();
        }

        public string CreateValidPrinterName(string baseName)
        {
            // Drops every '!', ',' and '\\' and trims the rest; a null base name counts as empty
            // and falls back to the default name.
            var name = new string((baseName ?? "").Where(c => c != '!' && c != ',' && c != '\\').ToArray()).Trim();
            if (name == "")
                name = "PDFCreator Server";
            var printers = GetPDFCreatorPrinters();
            var unique = name;
            // Tries name, then "name 2", "name 3" and so on, ignoring case; with "X" and "x 2"
            // listed, base "X" gives "X 3".
            for (var i = 2; printers.Any(p => string.Equals(p, unique, StringComparison.OrdinalIgnoreCase)); i++)
                unique = name + " " + i;
            return unique;
        }
    }
}
