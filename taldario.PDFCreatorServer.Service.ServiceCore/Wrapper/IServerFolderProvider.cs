/*
 * Combines temp and spooler folder access with a folder for error logs.
 */
using taldario.PDFCreator.Conversion.Jobs.FolderProvider;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Wrapper
{
    public interface IServerFolderProvider : ITempFolderProvider, ISpoolerProvider
    {
        string ErrorLogFolder { get; }
    }
}
