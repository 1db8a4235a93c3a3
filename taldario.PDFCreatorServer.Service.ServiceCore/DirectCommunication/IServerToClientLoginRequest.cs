/*
 * Declares the server-to-client call that passes login data as one string.
 */
namespace taldario.PDFCreatorServer.Service.ServiceCore.DirectCommunication
{
    public interface IServerToClientLoginRequest
    {
        void LoginData(string data);
    }
}
