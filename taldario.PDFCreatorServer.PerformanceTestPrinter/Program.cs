/*
 * Reads the printer name, job count and document from the command line, prints the document that
 * many times and returns exit code 0, or writes usage to stderr and returns 1 when an argument is
 * missing or invalid.
 */
using System;
using System.IO;
using NLog;
using taldario.PDFCreator.Conversion.Settings.Enums;
using taldario.PDFCreator.Core.Services.Logging;
using taldario.PDFCreator.Utilities;
using taldario.PDFCreatorServer.PerformanceTest.Printer;

namespace taldario.PDFCreatorServer.PerformanceTestPrinter
{
    /// <summary>
    /// Prints a document to a printer as often as asked, for the performance test:
    /// PerformanceTestPrinter.exe /PrinterName=NAME /NumberOfJobs=N /Document=FILE [/log]
    /// </summary>
    public static class Program
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        [STAThread]
        public static int Main(string[] args)
        {
            var commandLine = new CommandLineParser(args);
            // The log file path is resolved against the current working directory, not the
            // executable's folder.
            if (commandLine.HasArgument("log"))
                LoggingHelper.InitFileLogger("PerformanceTestPrinter", LoggingLevel.Info, Path.GetFullPath("PerformanceTest.log"));

            var printerName = commandLine.GetArgument("PrinterName");
            var document = commandLine.GetArgument("Document");
            // A missing or non-numeric job count fails TryParse and exits with 1; zero or a
            // negative count passes, prints nothing and exits with 0.
            if (string.IsNullOrEmpty(printerName) || string.IsNullOrEmpty(document) || !int.TryParse(commandLine.GetArgument("NumberOfJobs"), out var numberOfJobs))
            {
                Console.Error.WriteLine("PerformanceTestPrinter.exe /PrinterName=NAME /NumberOfJobs=N /Document=FILE [/log]");
                return 1;
            }

            // DocumentName drops folder and extension, so "docs\report.rtf" gives "report".
            var printer = new RtfPrinter(printerName) { DocumentName = Path.GetFileNameWithoutExtension(document) };
            for (var i = 0; i < numberOfJobs; i++)
            {
                printer.Print(document);
                Logger.Info("Printed {0} to {1} ({2}/{3})", document, printerName, i + 1, numberOfJobs);
            }
            return 0;
        }
    }
}
