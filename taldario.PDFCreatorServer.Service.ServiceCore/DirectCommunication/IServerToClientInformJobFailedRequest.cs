/*
 * Declares the server-to-client call reporting that a job failed, with one string argument.
 */
namespace taldario.PDFCreatorServer.Service.ServiceCore.DirectCommunication
{
    public interface IServerToClientInformJobFailedRequest
    {
        void InformJobFailed(string jsonObject);
    }
}
