/*
 * Sends server-to-client messages through a pipe client built from the pipe name a GUI gave at
 * login. Each method composes its message kind and payload with ClientProtocol.Compose and sends
 * them. IsAlive records whether the last send got through, and ClientHub drops connections after a
 * failed send.
 */
using taldario.Communication;

namespace taldario.PDFCreatorServer.Service.ServiceCore.DirectCommunication
{
    /// <summary>
    /// A connected GUI, reached on the pipe it named at its login.
    /// </summary>
    public class ClientConnection : IServerToClientInformJobStartedRequest, IServerToClientInformJobEndRequest, IServerToClientInformJobFailedRequest,
        IServerToClientLoginRequest, IServerToClientRequestDisconnect
    {
        private readonly PipeClient _pipeClient;

        public ClientConnection(string pipeName)
        {
            PipeName = pipeName;
            _pipeClient = PipeClient.CreatePipeClient(pipeName);
        }

        public string PipeName { get; }

        /// <summary>
        /// False when the last message did not reach the GUI.
        /// </summary>
        public bool IsAlive { get; private set; } = true;

        private void Send(params string[] parts)
        {
            // Overwritten on every send, so a later successful send marks the connection alive
            // again.
            IsAlive = _pipeClient.SendMessage(ClientProtocol.Compose(parts));
        }

        /// <summary>
        /// The message comes before the job JSON in the composed parts.
        /// </summary>
        public void InformJobStarted(string jsonObject, string message) => Send(ClientProtocol.InformJobStarted, message, jsonObject);
        public void InformJobEnd(string jsonObject) => Send(ClientProtocol.InformJobEnd, jsonObject);
        public void InformJobFailed(string jsonObject) => Send(ClientProtocol.InformJobFailed, jsonObject);
        public void LoginData(string data) => Send(ClientProtocol.LoginData, data);
        public void Disconnect() => Send(ClientProtocol.Disconnect);
    }
}
