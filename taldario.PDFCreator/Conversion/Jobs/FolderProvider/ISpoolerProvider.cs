/*
 * Supplies the path of the spool folder as a string.
 */
namespace taldario.PDFCreator.Conversion.Jobs.FolderProvider
{
    public interface ISpoolerProvider
    {
        string SpoolFolder { get; }
    }
}
