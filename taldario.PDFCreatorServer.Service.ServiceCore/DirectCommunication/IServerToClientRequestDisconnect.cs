/*
 * Declares the server-to-client call asking a client to disconnect, without arguments.
 */
namespace taldario.PDFCreatorServer.Service.ServiceCore.DirectCommunication
{
    public interface IServerToClientRequestDisconnect
    {
        void Disconnect();
    }
}
