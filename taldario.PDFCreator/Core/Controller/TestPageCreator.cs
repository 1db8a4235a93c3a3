using System;
using System.IO;
using System.Linq;

namespace taldario.PDFCreator.Core.Controller
{
    /// <summary>
    /// The test page: a PostScript page with the product, the machine and the time, and the .inf
    /// that the port monitor would write for it.
    /// </summary>
    public class TestPageCreator : ITestPageCreator
    {
        public string CreateTestPage(string folder, string printerName)
        {
            var name = "testpage";
            var lines = new[] { "PDFCreator Server test page", "Computer: " + Environment.MachineName, "Printer: " + printerName, "Date: " + DateTime.Now };
            var postScript = "%!PS\n/Helvetica findfont 18 scalefont setfont\n" +
                             string.Concat(lines.Select((line, i) => "72 " + (720 - 30 * i) + " moveto (" + line.Replace("(", "\\(").Replace(")", "\\)") + ") show\n")) +
                             "showpage\n";
            File.WriteAllText(Path.Combine(folder, name + ".ps"), postScript);
            var inf = Path.Combine(folder, name + ".inf");
            File.WriteAllText(inf, "[0]\nFilename=" + name + ".ps\nPrinterName=" + printerName + "\nDocumentTitle=PDFCreator Server Testpage\nAuthor=" +
                                   Environment.UserName + "\nClientComputer=" + Environment.MachineName + "\nJobId=1\nJobCounter=1\nTotalPages=1\n");
            return inf;
        }
    }
}
