/*
 * Declares the calls the server makes on a connected client: job started, ended or failed, and
 * disconnect.
 */
namespace taldario.PDFCreatorServer.Service.CommunicationServer.Hubs
{
    public interface IClient
    {
        void InformJobStarted(string jsonObject, string message);

        void Disconnect();

        void InformJobEnd(string jsonObject);

        void InformJobFailed(string jsonObject);
    }
}
