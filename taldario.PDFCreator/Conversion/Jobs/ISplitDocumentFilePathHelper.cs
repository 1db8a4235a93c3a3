namespace taldario.PDFCreator.Conversion.Jobs
{
    public interface ISplitDocumentFilePathHelper
    {
        /// <summary>
        /// Path of one part of a split document: the number is added before the extension.
        /// </summary>
        string GetSplitFilePath(string filePath, int number);
    }
}
