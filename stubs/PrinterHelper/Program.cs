// Stand-in for the Windows print spooler, its pdfcmon port monitor and PrinterHelper.exe, which do
// not exist on this machine. It keeps printers and the pdfcmon port where the spooler keeps them
// in the registry (HKLM\SYSTEM\CurrentControlSet\Control\Print), where the project's own printer
// code reads them, and puts pdfcmon.dll into %windir%\System32.
//
//   PrinterHelper.exe /InstallPort                      the pdfcmon port and pdfcmon.dll
//   PrinterHelper.exe [/SinglePort] /AddPrinter=NAME [/AddPrinter=NAME2 ...]
//                                                      with /SinglePort each printer gets a port of its
//                                                      own, pdfcmon_NAME, with pdfcmon's temp folder
//   PrinterHelper.exe /RenamePrinter=OLD /NewName=NEW
//   PrinterHelper.exe /DeletePrinter=NAME [/DeletePrinter=NAME2 ...]
using System;
using System.IO;
using Microsoft.Win32;

namespace PrinterHelper
{
    /// <summary>
    /// Handles the arguments in the order given, each read as name=value after leading slashes and
    /// dashes are trimmed and quotes are trimmed from the value. This means /SinglePort affects
    /// only the printers added after it, and /NewName renames the printer named by the latest
    /// /RenamePrinter. An unknown argument ends the run with exit code 2, an exception with 1 after
    /// printing its message, and success with 0. Printers and ports are plain registry keys under
    /// the print key, and a rename copies only Name and Port into a new key before the old key is
    /// deleted.
    /// </summary>
    internal static class Program
    {
        private const string PrintKey = @"SYSTEM\CurrentControlSet\Control\Print";
        private const string PortName = "pdfcmon";

        private static int Main(string[] args)
        {
            try
            {
                string renameFrom = null;
                var singlePort = false;
                foreach (var arg in args)
                {
                    var text = arg.TrimStart('/', '-');
                    var separator = text.IndexOf('=');
                    var name = separator < 0 ? text : text.Substring(0, separator);
                    var value = separator < 0 ? "" : text.Substring(separator + 1).Trim('"');
                    switch (name.ToLowerInvariant())
                    {
                        case "installport": InstallPort(); break;
                        case "singleport": singlePort = true; break;
                        case "addprinter": AddPrinter(value, singlePort); break;
                        case "deleteprinter": DeletePrinter(value); break;
                        case "renameprinter": renameFrom = value; break;
                        case "newname": RenamePrinter(renameFrom, value); break;
                        default:
                            Console.Error.WriteLine("Unknown argument: " + arg);
                            return 2;
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }

        private static void InstallPort()
        {
            using (var port = Registry.LocalMachine.CreateSubKey(PrintKey + @"\Monitors\pdfcmon\Ports\" + PortName))
            {
                port.SetValue("Description", "PDFCreator Server port");
                port.SetValue("TempFolderName", "PDFCreator Server");
            }
            var windir = Environment.GetEnvironmentVariable("windir");
            if (string.IsNullOrEmpty(windir))
                throw new InvalidOperationException("windir is not set: it names the folder that stands for C:\\Windows.");
            var system32 = Path.Combine(windir, "System32");
            Directory.CreateDirectory(system32);
            Directory.CreateDirectory(Path.Combine(windir, "Temp"));
            File.WriteAllText(Path.Combine(system32, "pdfcmon.dll"), "stand-in for the pdfcmon port monitor");
            Console.WriteLine("Port " + PortName + " installed.");
        }

        /// <summary>
        /// A pdfcmon port that writes into the temp folder of the pdfcmon port, where the service
        /// looks for jobs.
        /// </summary>
        private static string AddPort(string name)
        {
            using (var pdfcmon = Registry.LocalMachine.OpenSubKey(PrintKey + @"\Monitors\pdfcmon\Ports\" + PortName))
            using (var port = Registry.LocalMachine.CreateSubKey(PrintKey + @"\Monitors\pdfcmon\Ports\" + name))
            {
                port.SetValue("Description", "PDFCreator Server port");
                port.SetValue("TempFolderName", pdfcmon?.GetValue("TempFolderName") ?? "PDFCreator Server");
            }
            return name;
        }

        private static void AddPrinter(string name, bool singlePort)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("A printer needs a name.");
            var portName = singlePort ? AddPort(PortName + "_" + name) : PortName;
            using (var printer = Registry.LocalMachine.CreateSubKey(PrintKey + @"\Printers\" + name))
            {
                printer.SetValue("Name", name);
                printer.SetValue("Port", portName);
            }
            Console.WriteLine("Printer " + name + " added.");
        }

        private static void DeletePrinter(string name)
        {
            using (var printers = Registry.LocalMachine.OpenSubKey(PrintKey + @"\Printers", true))
                printers?.DeleteSubKeyTree(name, false);
            Console.WriteLine("Printer " + name + " deleted.");
        }

        private static void RenamePrinter(string oldName, string newName)
        {
            using (var printers = Registry.LocalMachine.OpenSubKey(PrintKey + @"\Printers", true))
            using (var printer = printers?.OpenSubKey(oldName ?? ""))
            {
                if (printer == null)
                    throw new ArgumentException("There is no printer " + oldName + ".");
                using (var renamed = printers.CreateSubKey(newName))
                {
                    renamed.SetValue("Name", newName);
                    renamed.SetValue("Port", printer.GetValue("Port"));
                }
            }
            DeletePrinter(oldName);
            Console.WriteLine("Printer " + oldName + " renamed to " + newName + ".");
        }
    }
}
