/*
 * Receives print jobs over a named pipe and raises NewJob for each one. Init starts a dedicated
 * thread that creates and starts the pipe server, then holds it until Shutdown signals. Shutdown
 * waits for that thread, so the server has stopped by the time it returns. Init must run before
 * Shutdown.
 */
using NLog;
using taldario.Communication;
using taldario.PDFCreatorServer.Service.ServiceCore.Wrapper;
using System;
using System.Threading;

namespace taldario.PDFCreatorServer.Service.ServiceCore.PrintJobSource
{
    public class PipedPrintJobSource : IPrintJobSource
    {
        private const string PipeName = "PDFCreator-Server";
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        private readonly AutoResetEventWrapper _pipeServerResetEvent = new AutoResetEventWrapper(false);
        private Thread _pipeServerThread;

        public PipedPrintJobSource(PipeServerWrapper pipeServerWrapper)
        {
            PipeServer = pipeServerWrapper;
        }

        public PipeServerWrapper PipeServer { get; }
        public event EventHandler<JobInfoEventArgs> NewJob;

        public void CreateNewPrintJob(string infFilePath)
        {
            NewJob?.Invoke(this, new JobInfoEventArgs { InfFilePath = infFilePath });
        }

        public void Init()
        {
            _pipeServerThread = new Thread(PipeServerThread);
            _pipeServerThread.Name = "PipedPrintJobSource";
            _pipeServerThread.Start();
        }

        public void Shutdown()
        {
            _pipeServerResetEvent.Set();
            _pipeServerThread.Join();
        }

        public void HandleNewPipeMessage(object sender, MessageEventArgs e)
        {
            _logger.Trace("new PipeMessage: {0}", e.Message);
            // Only messages prefixed NewJob| are acted on. The text after the 7 prefix characters
            // is the INF path, so NewJob|C:\jobs\a.inf gives C:\jobs\a.inf. Other messages are
            // only traced.
            if (e.Message.StartsWith("NewJob|"))
            {
                var infFilePath = e.Message.Substring(7);
                CreateNewPrintJob(infFilePath);
            }
        }

        private void PipeServerThread()
        {
            _logger.Info("Starting PipeServer");
            PipeServer.CreatePipeServer(PipeName, PipeName);
            PipeServer.AddPipeMessageHandler(HandleNewPipeMessage);
            PipeServer.Start();

            // Blocks this dedicated thread, not the caller of Init, until Shutdown sets the event.
            _pipeServerResetEvent.WaitOne();

            PipeServer.PrepareShutdown();
            _logger.Info("Stopping PipeServer");
            PipeServer.Stop();
        }
    }
}
