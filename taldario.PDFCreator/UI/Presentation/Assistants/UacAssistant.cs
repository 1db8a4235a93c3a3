/*
 * Turns each printer request into quoted command-line switches for PrinterHelper.exe in the
 * assembly directory, starts it, waits and treats exit code 0 as success. The single-name calls
 * wrap the name in an array and go through the plural forms, so every change ends in
 * RunPrinterHelper. On Windows the helper starts through the shell with the runas verb, which asks
 * for elevation; elsewhere it runs under mono without a shell.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using taldario.PDFCreator.Utilities;

namespace taldario.PDFCreator.UI.Presentation.Assistants
{
    /// <summary>
    /// Changes printers through PrinterHelper.exe beside the program, which needs administrator
    /// rights. Printers print to the pdfcmon port, or each to a port of its own (singlePort).
    /// </summary>
    public class UacAssistant : IUacAssistant
    {
        private readonly IAssemblyHelper _assemblyHelper;

        public UacAssistant(IAssemblyHelper assemblyHelper)
        {
            _assemblyHelper = assemblyHelper;
        }

        private string PrinterHelperPath => Path.Combine(_assemblyHelper.GetAssemblyDirectory(), "PrinterHelper.exe");

        public bool CheckForPrinterHelper() => File.Exists(PrinterHelperPath);

        public bool AddPrinter(string printerName, bool singlePort) => AddPrinters(new[] { printerName }, singlePort);

        /// <summary>
        /// /SinglePort, when set, comes before every name. For example, AddPrinters(["A","B"],
        /// true) passes "/SinglePort" "/AddPrinter=A" "/AddPrinter=B".
        /// </summary>
        public bool AddPrinters(string[] printerNames, bool singlePort) =>
            RunPrinterHelper((singlePort ? new[] { "/SinglePort" } : new string[0]).Concat(printerNames.Select(p => "/AddPrinter=" + p)));

        public bool RenamePrinter(string oldName, string newName) => RunPrinterHelper(new[] { "/RenamePrinter=" + oldName, "/NewName=" + newName });

        public bool DeletePrinter(string printerName) => DeletePrinter(new[] { printerName });

        public bool DeletePrinter(string[] printerNames) => RunPrinterHelper(printerNames.Select(p => "/DeletePrinter=" + p));

        private bool RunPrinterHelper(IEnumerable<string> arguments)
        {
            // Each switch is quoted whole, so a name with spaces such as "/AddPrinter=My PDF"
            // stays one argument.
            var argumentText = string.Join(" ", arguments.Select(a => "\"" + a + "\""));
            // Where .exe files are no programs of the system, Mono runs the helper.
            var onWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;
            var startInfo = onWindows
                ? new ProcessStartInfo(PrinterHelperPath, argumentText) { Verb = "runas", UseShellExecute = true }
                : new ProcessStartInfo("mono", "\"" + PrinterHelperPath + "\" " + argumentText) { UseShellExecute = false };
            // Blocks the caller until the helper exits; only the exit code decides the result.
            using (var process = Process.Start(startInfo))
            {
                process.WaitForExit();
                return process.ExitCode == 0;
            }
        }
    }
}
