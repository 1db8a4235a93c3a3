/*
 * Inserts an underscore and the part number before the extension; for example, C:\out\doc.pdf with
 * 2 gives C:\out\doc_2.pdf.
 */
using SystemInterface.IO;

namespace taldario.PDFCreator.Conversion.Jobs
{
    public class SplitDocumentFilePathHelper : ISplitDocumentFilePathHelper
    {
        public string GetSplitFilePath(string filePath, int number)
        {
            return PathSafe.ChangeExtension(filePath, null) + "_" + number + PathSafe.GetExtension(filePath);
        }
    }
}
