using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace taldario.PDFCreator.Core.Printing.Printer
{
    using taldario.PDFCreator.Core.Printing.Port;

    /// <summary>
    /// Reads the installed printers where the spooler keeps them in the registry.
    /// </summary>
    public class PrinterProvider : IPrinterProvider
    {
        public const string PrintersKey = @"SYSTEM\CurrentControlSet\Control\Print\Printers";

        public ICollection<string> GetPDFCreatorPrinters()
        {
            var portReader = new PrinterPortReader();
            using (var printers = Registry.LocalMachine.OpenSubKey(PrintersKey))
            {
                if (printers == null)
                    return new List<string>();
                var names = new List<string>();
                foreach (var keyName in printers.GetSubKeyNames())
                {
                    using (var printer = printers.OpenSubKey(keyName))
                    {
                        var port = printer?.GetValue("Port")?.ToString();
                        // The printer's name as it was given; the key name may differ in case.
                        if (!string.IsNullOrEmpty(port) && portReader.ReadPrinterPort(port) != null)
                            names.Add(printer.GetValue("Name")?.ToString() ?? keyName);
                    }
                }
                return names.OrderBy(name => name).ToList();
            }
        }
    }
}
