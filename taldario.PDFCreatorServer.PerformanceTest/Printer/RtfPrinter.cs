using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Controls;
using System.Printing;
using System.Windows.Documents;
using System.Windows;

namespace taldario.PDFCreatorServer.PerformanceTest.Printer
{
  /// <summary>
  /// A helper class to print *.rtf files, which are used as print documents
  /// </summary>
  internal class RtfPrinter
  {
    /// <summary>
    /// A relative path, so it is resolved against the current working directory.
    /// </summary>
    private const string DocumentPath = "PrintDocuments";

    private readonly string _printerName;

    public RtfPrinter(string printerName)
    {
      _printerName = printerName;
    }

    public string DocumentName { get; set; }

    /// <summary>
    /// Prints the given document to the given printer. The document must be no full path but only the name of the rtf file contained in the PrintDocuments subfolder
    /// </summary>
    /// <param name="documentToPrint">The name of the file to print</param>
    public void Print(string documentToPrint)
    {
      // Create a FlowDocument dynamically.
      FlowDocument doc = new FlowDocument();

      // Create a TextRange around the entire document.
      TextRange documentTextRange = new TextRange(doc.ContentStart, doc.ContentEnd);

      //Add path to documentToPrint
      documentToPrint = Path.Combine(DocumentPath, documentToPrint);
      // A missing file or printer makes Print return without printing and without an error.
      if (!File.Exists(documentToPrint))
        return;

      //Load File into Textrange
      using (FileStream fileStream = File.Open(documentToPrint, FileMode.Open, FileAccess.Read, FileShare.Read))
      {
        // Loading into a range over the whole empty document fills the FlowDocument with the RTF
        // content.
        documentTextRange.Load(fileStream, System.Windows.Forms.DataFormats.Rtf);
      }
      RichTextBox rtfForPrinting = new RichTextBox(doc);

      //Preferences for printing
      doc.PagePadding = new Thickness(50);




      PrintDialog printDialog = new PrintDialog();
      using PrintServer printServer = new PrintServer();
      using PrintQueueCollection queues = printServer.GetPrintQueues();
      bool printerFound = false;
      foreach (PrintQueue printQueue in queues)
      {
        // The queue name is matched exactly and case-sensitively. The first match wins.
        if (printQueue.Name.Equals(_printerName))
        {
          printDialog.PrintQueue = printQueue;
          printerFound = true;
          break;
        }
      }

      if (!printerFound)
        return;

      var paginator = ((IDocumentPaginatorSource)rtfForPrinting.Document).DocumentPaginator;
      // The page width is set to the printer's printable width, so the text wraps to the printed
      // page instead of the default flow width.
      doc.PageWidth = printDialog.PrintableAreaWidth;
      rtfForPrinting.Document.ColumnWidth = doc.PageWidth;
      rtfForPrinting.Document.IsColumnWidthFlexible = true;



      // DocumentName becomes the job title shown in the print queue.
      printDialog.PrintDocument(paginator, DocumentName);
    }

    public static IList<string> GetPrintableFilesFromDirectory(string directory)
    {
      if (!Directory.Exists(directory))
        return new List<string>();

      // Searches subfolders and returns the paths relative to the folder, so a document in a
      // subfolder is found by its listed name too.
      var root = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
      return Directory.EnumerateFiles(root, "*.rtf", SearchOption.AllDirectories).Select(file => file.Substring(root.Length)).ToList();
    }
  }
}
