using Microsoft.Win32;

namespace taldario.PDFCreator.Core.Printing.Port
{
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
