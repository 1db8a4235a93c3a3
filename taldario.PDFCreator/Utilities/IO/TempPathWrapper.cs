using System;
using System.IO;

namespace taldario.PDFCreator.Utilities.IO
{
    /// <summary>
    /// The folder a program of the server keeps its temporary files in: the machine's temp folder
    /// (TMP, else TEMP, else %windir%\Temp) and the temp folder name of the pdfcmon port, as the
    /// service resolves it.
    /// </summary>
    public class TempPathWrapper
    {
        public string TempFolder
        {
            get
            {
                var tempPath = Environment.GetEnvironmentVariable("TMP", EnvironmentVariableTarget.Machine);
                if (string.IsNullOrWhiteSpace(tempPath))
                    tempPath = Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.Machine);
                if (string.IsNullOrWhiteSpace(tempPath))
                    tempPath = Path.Combine(Environment.GetEnvironmentVariable("windir") ?? @"C:\Windows", "Temp");
                var port = new Core.Printing.Port.PrinterPortReader().ReadPrinterPort("pdfcmon");
                return Path.Combine(tempPath, port == null ? "PDFCreator Server" : port.TempFolderName);
            }
        }
    }
}
