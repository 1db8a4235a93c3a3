/*
 * Prepares a shared environment for the tests. The static constructor points windir at a folder
 * under Root and runs the PrinterHelper assembly's entry point to install the port and add the
 * printer. The runtime runs that constructor once, before the first member is used, so the empty
 * Init exists only to trigger it. NewFolder and WriteJob lay out job files under Root.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PDFCreatorServer.Tests
{
    /// <summary>
    /// A windir of its own for the tests, the pdfcmon port and printers through the printer
    /// stand-in, and temp folders that go away.
    /// </summary>
    public static class TestEnvironment
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "pdfcreatorserver-tests");

        static TestEnvironment()
        {
            Environment.SetEnvironmentVariable("windir", Path.Combine(Root, "Windows"));
            PrinterHelper("/InstallPort", "/AddPrinter=PDFCreator Server");
        }

        public static void Init()
        {
        }

        public static void WaitFor(Func<bool> condition)
        {
            var deadline = DateTime.Now.AddSeconds(30);
            // Polls every 100 ms for up to 30 seconds, then asserts once more, so a condition met
            // at the deadline still passes.
            while (!condition() && DateTime.Now < deadline)
                System.Threading.Thread.Sleep(100);
            Assert.True(condition());
        }

        public static string NewFolder()
        {
            var folder = Path.Combine(Root, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static int PrinterHelper(params string[] args)
        {
            var program = Assembly.Load("PrinterHelper").GetType("PrinterHelper.Program");
            // Main is non-public and static, takes the args array as its one parameter, and must
            // return int for this cast.
            return (int)program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
        }

        /// <summary>
        /// A print job as the port monitor leaves it: PostScript and the .inf beside it.
        /// </summary>
        public static string WriteJob(string folder, string printer, string title, string postScript = null)
        {
            var name = Guid.NewGuid().ToString("N");
            File.WriteAllText(Path.Combine(folder, name + ".ps"), postScript ?? "%!PS\n/Helvetica findfont 20 scalefont setfont 72 700 moveto (" + title + ") show showpage\n");
            var inf = Path.Combine(folder, name + ".inf");
            // Filename is relative and names the .ps written beside the .inf.
            File.WriteAllText(inf, "[0]\nFilename=" + name + ".ps\nPrinterName=" + printer + "\nDocumentTitle=" + title + "\nAuthor=alice\nClientComputer=PC01\nJobId=1\nJobCounter=1\nTotalPages=1\n");
            return inf;
        }
    }
}
