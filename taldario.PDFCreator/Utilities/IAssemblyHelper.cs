/*
 * Supplies the directory of an assembly, so callers can find files beside it.
 */
namespace taldario.PDFCreator.Utilities
{
    public interface IAssemblyHelper
    {
        string GetAssemblyDirectory();
    }
}
