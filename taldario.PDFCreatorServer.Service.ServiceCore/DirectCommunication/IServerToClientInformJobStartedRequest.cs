/*
 * Declares the server-to-client call reporting a started job, with two string arguments.
 */
namespace taldario.PDFCreatorServer.Service.ServiceCore.DirectCommunication
{
    public interface IServerToClientInformJobStartedRequest
    {
        void InformJobStarted(string jsonObject, string message);
    }
}
