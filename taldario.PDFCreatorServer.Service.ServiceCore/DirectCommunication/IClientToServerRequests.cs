/*
 * Declares the single request a client sends: reload the server's settings.
 */
namespace taldario.PDFCreatorServer.Service.ServiceCore.DirectCommunication
{
    public interface IClientToServerRequests
    {
        void RequestReloadSettings();
    }
}
