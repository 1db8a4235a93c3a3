/*
 * Declares a lookup that returns wrapped file information for a path.
 */
using SystemInterface.IO;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Helper
{
    public interface IFileInfoProvider
    {
        IFileInfo GetFileInfo(string path);
    }
}
