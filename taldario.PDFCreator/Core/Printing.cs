using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace taldario.PDFCreator.Core.Printing.Port
{
    public class PrinterPort
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string TempFolderName { get; set; }
    }

    public interface IPrinterPortReader
    {
        /// <summary>
        /// Null when the port does not exist.
        /// </summary>
        PrinterPort ReadPrinterPort(string portName);
    }

    /// <summary>
    /// Reads the ports of the pdfcmon port monitor where the spooler keeps them in the registry.
    /// </summary>
    public class PrinterPortReader : IPrinterPortReader
    {
        public const string PortsKey = @"SYSTEM\CurrentControlSet\Control\Print\Monitors\pdfcmon\Ports";

        public PrinterPort ReadPrinterPort(string portName)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(PortsKey + "\\" + portName))
            {
                if (key == null)
                    return null;
                return new PrinterPort
                {
                    Name = portName,
                    Description = key.GetValue("Description")?.ToString() ?? "",
                    TempFolderName = key.GetValue("TempFolderName")?.ToString() ?? portName
                };
            }
        }
    }
}

namespace taldario.PDFCreator.Core.Printing.Printer
{
    using taldario.PDFCreator.Core.Printing.Port;

    public interface IPrinterProvider
    {
        /// <summary>
        /// Names of the installed printers that print to a pdfcmon port.
        /// </summary>
        ICollection<string> GetPDFCreatorPrinters();
    }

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
