/*
 * Async counterpart of IMountable, awaited by TransposerHelper on load and unload.
 */
using System.Threading.Tasks;

namespace taldario.PDFCreator.UI.Presentation
{
    public interface IMountableAsync
    {
        Task MountViewAsync();
        Task UnmountViewAsync();
    }
}
