/*
 * The list of connections is guarded by one lock, taken when pipe messages arrive and when job
 * events are sent out. Each job event is serialized to JSON once, and the same text goes to every
 * connection. Start must run before any GUI can log in; Stop tells the GUIs, clears the list and
 * then stops the pipe server.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using NLog;
using taldario.Communication;
using taldario.PDFCreator.Conversion.Jobs.Jobs;
using taldario.PDFCreator.Core.Services.JobEvents;
using taldario.PDFCreatorServer.Service.ServiceCore.Helper;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;

namespace taldario.PDFCreatorServer.Service.ServiceCore.DirectCommunication
{
    /// <summary>
    /// The service's side of the link to the admin GUIs: a GUI logs in on the pipe
    /// <see cref="ClientProtocol.ServerPipeName"/> and gets the running jobs as its login data, then
    /// hears of every job that starts, ends or fails. A GUI that has saved settings asks the
    /// service to reload them. On stop every GUI is told to disconnect.
    /// </summary>
    public class ClientHub : IClientToServerRequests, IJobEventsHandler
    {
        private readonly IRunningJobsTracker _runningJobsTracker;
        private readonly IServerSettingsManager _serverSettingsManager;
        private readonly List<ClientConnection> _clients = new List<ClientConnection>();
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private PipeServer _pipeServer;

        public ClientHub(IRunningJobsTracker runningJobsTracker, IServerSettingsManager serverSettingsManager)
        {
            _runningJobsTracker = runningJobsTracker;
            _serverSettingsManager = serverSettingsManager;
        }

        public void Start()
        {
            // Both names are the protocol's server pipe name.
            _pipeServer = new PipeServer(ClientProtocol.ServerPipeName, ClientProtocol.ServerPipeName);
            _pipeServer.OnNewMessage += (sender, args) => HandleMessage(args.Message);
            _pipeServer.Start();
        }

        public void Stop()
        {
            // Dead connections are dropped as usual, then the list is cleared anyway.
            ToEveryClient(client => client.Disconnect());
            lock (_clients)
                _clients.Clear();
            // The null check covers Stop being called without a prior Start.
            _pipeServer?.Stop();
        }

        private void HandleMessage(string message)
        {
            var parts = ClientProtocol.Split(message, 2);
            switch (parts[0])
            {
                case ClientProtocol.Login:
                    var client = new ClientConnection(parts[1]);
                    lock (_clients)
                    {
                        // A second login on the same pipe name replaces the older connection
                        // instead of adding a duplicate.
                        _clients.RemoveAll(c => c.PipeName == client.PipeName);
                        // Sent inside the lock, so no job event can reach this GUI before its
                        // snapshot of running jobs. The connection is kept only if that send got
                        // through.
                        client.LoginData(_runningJobsTracker.GenerateJobArrayAsJson());
                        if (client.IsAlive)
                            _clients.Add(client);
                    }
                    break;
                case ClientProtocol.Logout:
                    lock (_clients)
                        _clients.RemoveAll(c => c.PipeName == parts[1]);
                    break;
                case ClientProtocol.RequestReloadSettings:
                    RequestReloadSettings();
                    break;
                default:
                    // Unknown kinds are only logged; the sender gets no answer.
                    _logger.Warn("Unknown message from a client: " + message);
                    break;
            }
        }

        public void RequestReloadSettings()
        {
            _logger.Info("A client asks to reload the settings");
            // Reached both from a pipe message and directly through IClientToServerRequests.
            _serverSettingsManager.LoadSettings();
        }

        /// <summary>
        /// A GUI that no longer answers is dropped.
        /// </summary>
        private void ToEveryClient(Action<ClientConnection> send)
        {
            // Sending under the lock means a slow GUI holds up other broadcasts and logins. Dead
            // connections are removed after the loop, because removing inside the foreach would
            // throw.
            lock (_clients)
            {
                foreach (var client in _clients)
                    send(client);
                _clients.RemoveAll(c => !c.IsAlive);
            }
        }

        /// <summary>
        /// The current thread name goes to the GUI as the message part.
        /// </summary>
        public void HandleJobStarted(Job job, string currentThreadName)
        {
            var json = JsonConvert.SerializeObject(job);
            ToEveryClient(client => client.InformJobStarted(json, currentThreadName));
        }

        public void HandleJobCompleted(Job job, TimeSpan duration)
        {
            var json = JsonConvert.SerializeObject(job);
            ToEveryClient(client => client.InformJobEnd(json));
        }

        /// <summary>
        /// Duration and reason are not passed on; GUIs receive only the job JSON.
        /// </summary>
        public void HandleJobFailed(Job job, TimeSpan duration, FailureReason reason)
        {
            var json = JsonConvert.SerializeObject(job);
            ToEveryClient(client => client.InformJobFailed(json));
        }
    }
}
