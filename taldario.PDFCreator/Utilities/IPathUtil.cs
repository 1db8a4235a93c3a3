/*
 * Turns a file or folder name into a valid one.
 */
namespace taldario.PDFCreator.Utilities
{
    public interface IPathUtil
    {
        string MakeValidFileName(string fileName);
        string MakeValidFolderName(string folderName);
    }
}
