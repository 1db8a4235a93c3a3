/*
 * Declares start and stop for a repeating temporary-folder cleanup.
 */
namespace taldario.PDFCreatorServer.Service.ServiceCore
{
    public interface IPeriodicTempFolderCleaner
    {
        void Start();
        void Stop();
    }
}
