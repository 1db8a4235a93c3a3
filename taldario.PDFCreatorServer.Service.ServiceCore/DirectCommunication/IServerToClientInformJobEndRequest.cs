/*
 * Declares the server-to-client call reporting that a job ended, with one string argument.
 */
namespace taldario.PDFCreatorServer.Service.ServiceCore.DirectCommunication
{
    public interface IServerToClientInformJobEndRequest
    {
        void InformJobEnd(string jsonObject);
    }
}
