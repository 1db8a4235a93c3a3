/*
 * Links the GUI to the service over two named pipes: it sends to the service's pipe and receives
 * on a pipe of its own, named per instance. Start opens that pipe, hooks HandleMessage to it, and
 * then starts a timer that calls TryLogin at once and again every RetryInterval. A LoginData reply
 * sets _connected, which makes later timer ticks do nothing, and a Disconnect clears it, so logins
 * start again. Stop needs Start first to have anything to close. It disposes the timer, sends
 * Logout only while connected, and stops the own pipe.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NLog;
using taldario.Communication;
using taldario.PDFCreator.Conversion.Jobs.Jobs;
using taldario.PDFCreatorServer.Service.ServiceCore.DirectCommunication;
using taldario.PDFCreatorServer.Service.ServiceCore.EventHandling;

namespace CommunicationClient
{
    /// <summary>
    /// The GUI's side of the link to the service: it logs in on the service's pipe with a pipe of
    /// its own, tries again while the service is down, and raises what the service tells it on
    /// the GUI's IServiceClientEvents. A RequestReloadSettings raised in the GUI goes to the
    /// service.
    /// </summary>
    public class CommunicationClientController : ICommunicationClientController
    {
        /// <summary>
        /// Start reads this once, when it creates the timer, so a change made later does not affect
        /// a timer that is already running.
        /// </summary>
        public static TimeSpan RetryInterval = TimeSpan.FromSeconds(2);

        private readonly IServiceClientEvents _serviceClientEvents;
        /// <summary>
        /// A new GUID in "N" format (32 hex digits, no hyphens) gives each instance its own pipe
        /// name; the name travels in the Login and Logout messages.
        /// </summary>
        private readonly string _pipeName = "PDFCreator-Server-Client-" + Guid.NewGuid().ToString("N");
        private readonly PipeClient _serverPipe = PipeClient.CreatePipeClient(ClientProtocol.ServerPipeName);
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private PipeServer _pipeServer;
        private Timer _retryTimer;
        /// <summary>
        /// Volatile because HandleMessage writes it, while the timer's thread-pool callback and
        /// Stop read it.
        /// </summary>
        private volatile bool _connected;

        public CommunicationClientController(IServiceClientEvents serviceClientEvents)
        {
            _serviceClientEvents = serviceClientEvents;
            // A stopped service loads the settings when it starts.
            _serviceClientEvents.RequestReloadSettings += (sender, args) =>
            {
                // While the service's pipe does not exist, the request is dropped rather than
                // queued.
                if (PipeServer.ServerInstanceRunning(ClientProtocol.ServerPipeName))
                    _serverPipe.SendMessage(ClientProtocol.RequestReloadSettings);
            };
        }

        public Task Start()
        {
            // The own pipe must be listening before the first login, because the timer fires at
            // once and LoginData arrives on this pipe.
            _pipeServer = new PipeServer(_pipeName, _pipeName);
            _pipeServer.OnNewMessage += (sender, args) => HandleMessage(args.Message);
            _pipeServer.Start();
            // The timer keeps ticking while connected; TryLogin ignores those ticks until a
            // Disconnect clears _connected.
            _retryTimer = new Timer(_ => TryLogin(), null, TimeSpan.Zero, RetryInterval);
            return Task.CompletedTask;
        }

        public void Stop()
        {
            // Disposed first, so the timer queues no further login attempts while the link shuts
            // down.
            _retryTimer?.Dispose();
            if (_connected)
                _serverPipe.SendMessage(ClientProtocol.Compose(ClientProtocol.Logout, _pipeName));
            _pipeServer?.Stop();
        }

        private void TryLogin()
        {
            // The _connected check stops repeat logins, and the existence check avoids sending to
            // a pipe that is not there.
            if (!_connected && PipeServer.ServerInstanceRunning(ClientProtocol.ServerPipeName))
                _serverPipe.SendMessage(ClientProtocol.Compose(ClientProtocol.Login, _pipeName));
        }

        private static InformJobArgs ReadJobs(string json)
        {
            return new InformJobArgs(JsonConvert.DeserializeObject<List<Job>>(json));
        }

        private static InformJobArgs ReadJob(string json)
        {
            // Wraps the single job in a one-element array, so every job event carries the same
            // InformJobArgs shape as LoginData.
            return new InformJobArgs(new[] { JsonConvert.DeserializeObject<Job>(json) });
        }

        private void HandleMessage(string message)
        {
            // parts[0] is the command and parts[1] its payload; a command matched by no case is
            // ignored.
            var parts = ClientProtocol.Split(message, 2);
            switch (parts[0])
            {
                case ClientProtocol.LoginData:
                    _connected = true;
                    // ConnectionChanged(true) is raised before ServiceConnected delivers the jobs;
                    // on Disconnect the order is reversed, ServiceStopped then
                    // ConnectionChanged(false).
                    _serviceClientEvents.RaiseConnectionChanged(true);
                    _serviceClientEvents.RaiseServiceConnected(ReadJobs(parts[1]));
                    break;
                case ClientProtocol.InformJobStarted:
                    // This payload has two fields of its own: the first is only logged, the second
                    // is the job's JSON.
                    var started = ClientProtocol.Split(parts[1], 2);
                    _logger.Debug("Job started on " + started[0]);
                    _serviceClientEvents.RaiseJobStarted(ReadJob(started[1]));
                    break;
                case ClientProtocol.InformJobEnd:
                    _serviceClientEvents.RaiseJobFinished(ReadJob(parts[1]));
                    break;
                case ClientProtocol.InformJobFailed:
                    _serviceClientEvents.RaiseJobFailed(ReadJob(parts[1]));
                    break;
                case ClientProtocol.Disconnect:
                    _connected = false;
                    _serviceClientEvents.RaiseServiceStopped();
                    _serviceClientEvents.RaiseConnectionChanged(false);
                    break;
            }
        }
    }
}
