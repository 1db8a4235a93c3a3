/*
 * Wraps one PipeServer. CreatePipeServer must run before any other member, which otherwise fails
 * on the null field, and calling it again replaces the server without moving handlers added to the
 * old one. Stop logs an ApplicationException as a warning instead of throwing it, while other
 * exceptions still propagate.
 */
using System;
using taldario.Communication;
using NLog;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Wrapper
{
    public class PipeServerWrapper
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private PipeServer _pipeServer;

        public virtual void CreatePipeServer(string pipeName, string serverName)
        {
            _pipeServer = new PipeServer(pipeName, serverName);
        }

        public virtual void Start()
        {
            _pipeServer.Start();
        }

        public virtual void PrepareShutdown()
        {
            _pipeServer.PrepareShutdown();
        }

        public virtual void Stop()
        {
            try
            {
                _pipeServer.Stop();
            }
            catch (ApplicationException ex)
            {
                _logger.Warn($"Exception during Shutdown: {ex}");
            }
        }

       public virtual void AddPipeMessageHandler(EventHandler<MessageEventArgs> handleNewPipeMessage)
        {
            _pipeServer.OnNewMessage += handleNewPipeMessage;
        }
    }
}
