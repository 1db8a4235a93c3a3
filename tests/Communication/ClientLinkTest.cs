/*
 * Integration tests that run the service side and a GUI side in one process and check what crosses
 * the pipe between them. Each test builds two separate containers with the service bootstrapper.
 * The service container's hub and server send, and the GUI container's client events feed a client
 * controller whose events are recorded as strings in a shared list. WaitFor polls that list for
 * the expected entries. xUnit creates a fresh instance per test, so the constructor and Dispose
 * run around each one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CommunicationClient;
using SimpleInjector;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreator.Conversion.Jobs.Jobs;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreatorServer.Service;
using taldario.PDFCreatorServer.Service.ServiceCore;
using taldario.PDFCreatorServer.Service.ServiceCore.DirectCommunication;
using taldario.PDFCreatorServer.Service.ServiceCore.EventHandling;
using taldario.PDFCreatorServer.Service.ServiceCore.Helper;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.Service.ServiceCore.Wrapper;
using Xunit;

namespace PDFCreatorServer.Tests.Communication
{
    /// <summary>
    /// The service's hub and a GUI's client controller in one process, over their pipes.
    /// </summary>
    public class ClientLinkTest : IDisposable
    {
        private readonly Container _service;
        private readonly Container _gui;
        private readonly ClientHub _hub;
        private readonly Server _server;
        private readonly CommunicationClientController _client;
        private readonly List<string> _events = new List<string>();
        private ConversionProfile _queue;

        public ClientLinkTest()
        {
            TestEnvironment.Init();
            _service = ServiceBootstrapper.ConfigureContainer();
            _service.GetInstance<IServerSettingsManager>().LoadSettings();
            // Queues.First throws if the loaded settings have no queue. The chosen queue gets a
            // new target folder, changed in place on the settings the service container holds.
            _queue = _service.GetInstance<IServerSettingsProvider>().Settings.Queues.First();
            _queue.TargetDirectory = TestEnvironment.NewFolder();
            _server = _service.GetInstance<Server>();
            _hub = _service.GetInstance<ClientHub>();

            // A second container from the same bootstrapper plays the GUI, and only its client
            // events and settings manager are used.
            _gui = ServiceBootstrapper.ConfigureContainer();
            var events = _gui.GetInstance<IServiceClientEvents>();
            events.JobStarted += (s, e) => Record("started", e);
            events.JobFinished += (s, e) => Record("finished", e);
            events.JobFailed += (s, e) => Record("failed", e);
            events.ServiceConnected += (s, e) => Record("connected", e);
            events.ConnectionChanged += (s, connected) => Record("connection " + connected, null);
            _client = new CommunicationClientController(events);
        }

        public void Dispose()
        {
            _client.Stop();
            _hub.Stop();
            if (_server.IsRunning)
                _server.Stop();
            _service.Dispose();
        }

        private void Record(string name, InformJobArgs args)
        {
            // Locked because events may arrive on other threads while WaitFor reads. A connect
            // with no running jobs records "connected:", one with the job titled Running records
            // "connected:Running", and a connection change, which has no args, records "connection
            // True".
            lock (_events)
                _events.Add(name + (args == null ? "" : ":" + string.Join(",", args.Jobs.Select(j => j.JobInfo.Metadata.Title))));
        }

        private void WaitFor(params string[] events)
        {
            var deadline = DateTime.Now.AddSeconds(30);
            while (DateTime.Now < deadline)
            {
                lock (_events)
                    if (events.All(_events.Contains))
                        return;
                Thread.Sleep(100);
            }
            // Reached only on timeout, when some expected entry is missing. The lists then differ,
            // so the assertion fails and prints both.
            lock (_events)
                Assert.Equal(events, _events);
        }

        private void Connect()
        {
            _hub.Start();
            _client.Start();
            WaitFor("connection True", "connected:");
        }

        private void Print(string title, string postScript = null)
        {
            // Each job gets its own folder under the spool folder, named by a GUID in N format,
            // which is 32 hex digits with no hyphens.
            var folder = Path.Combine(_service.GetInstance<IServerFolderProvider>().SpoolFolder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Uses the printer mapped to the test queue, and First throws if no mapping names the
            // queue's GUID.
            var printer = _service.GetInstance<IServerSettingsProvider>().Settings.ApplicationSettings.PrinterMappings.First(m => m.ProfileGuid == _queue.Guid).PrinterName;
            _server.PrintJobSource.CreateNewPrintJob(TestEnvironment.WriteJob(folder, printer, title, postScript));
        }

        [Fact]
        public void ConvertedJobIsStartedThenFinishedOnTheClient()
        {
            Connect();
            _server.Start();
            Print("Report");
            WaitFor("connection True", "connected:", "started:Report", "finished:Report");
            // WaitFor ignores order, so this checks that started came before finished.
            Assert.True(_events.IndexOf("started:Report") < _events.IndexOf("finished:Report"));
        }

        [Fact]
        public void BrokenJobFailsOnTheClient()
        {
            Connect();
            _server.Start();
            // The PostScript is invalid, so the job is expected to end as failed:Broken rather
            // than finished.
            Print("Broken", "%!PS\nthis is not postscript { showpage\n");
            WaitFor("connection True", "connected:", "started:Broken", "failed:Broken");
        }

        [Fact]
        public void ClientThatConnectsGetsTheRunningJobs()
        {
            // A job is placed in the running jobs tracker without starting the server, and the
            // client should receive its title in the connect event.
            var jobInfo = new JobInfo { SourceFiles = { new SourceFileInfo { JobId = 7 } } };
            jobInfo.Metadata.Title = "Running";
            _service.GetInstance<IRunningJobsTracker>().AddJob(new Job(jobInfo, _queue));
            _hub.Start();
            _client.Start();
            WaitFor("connection True", "connected:Running");
        }

        [Fact]
        public void ReloadRequestedByTheClientChangesTheServicesThreads()
        {
            Connect();
            var guiSettings = _gui.GetInstance<IServerSettingsManager>();
            guiSettings.LoadSettings();
            // Toggles the thread count so it always differs from the current value: 1 becomes 2,
            // and any other count, such as 4, becomes 1.
            var threads = guiSettings.Settings.ServerAppSettings.NumberOfThreads == 1 ? 2 : 1;
            var changed = guiSettings.Settings.Copy();
            changed.ServerAppSettings.NumberOfThreads = threads;
            guiSettings.SaveSettings(changed);

            var provider = _service.GetInstance<IServerSettingsProvider>();
            var deadline = DateTime.Now.AddSeconds(30);
            // Polls the service container's provider for up to 30 seconds, since the saved change
            // reaches the service side asynchronously.
            while (provider.Settings.ServerAppSettings.NumberOfThreads != threads && DateTime.Now < deadline)
                Thread.Sleep(100);
            Assert.Equal(threads, provider.Settings.ServerAppSettings.NumberOfThreads);
        }

        [Fact]
        public void StoppingTheHubDisconnectsTheClient()
        {
            Connect();
            _hub.Stop();
            WaitFor("connection True", "connected:", "connection False");
        }
    }
}
