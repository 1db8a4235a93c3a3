/*
 * Supplies the temp folder path and creates a temp folder for a given prefix.
 */
namespace taldario.PDFCreator.Conversion.Jobs.FolderProvider
{
    public interface ITempFolderProvider
    {
        string TempFolder { get; }
        string CreatePrefixTempFolder(string prefix);
    }
}
