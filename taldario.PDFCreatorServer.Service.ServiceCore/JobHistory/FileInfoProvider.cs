/*
 * Wraps a path in an IFileInfo, so callers read file metadata through an interface instead of
 * FileInfo.
 */
using taldario.PDFCreatorServer.Service.ServiceCore.Helper;
using SystemInterface.IO;
using SystemWrapper.IO;

namespace taldario.PDFCreatorServer.Service.ServiceCore.JobHistory
{
    public class FileInfoProvider : IFileInfoProvider
    {
        public IFileInfo GetFileInfo(string path)
        {
            return new FileInfoWrap(path);
        }
    }
}
