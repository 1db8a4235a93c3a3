/*
 * Runs the server as the service's container builds it, with one thread and one queue whose target
 * folder cannot be created, so jobs on that queue fail and leave error reports. The constructor
 * stores the settings, empties the error log folder and only then resolves the server. Each test
 * then starts the server or not, spools jobs through its print job source and waits on files to
 * appear or go. Reports are read back through the helper of a second container, and one test sends
 * a saved report to a local HTTP listener. Dispose stops the server only if it is running, since
 * two tests never start it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading;
using SimpleInjector;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.ErrorReport;
using taldario.PDFCreatorServer.Service;
using taldario.PDFCreatorServer.Service.ServiceCore;
using taldario.PDFCreatorServer.Service.ServiceCore.Helper;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.Service.ServiceCore.Wrapper;
using taldario.PDFCreatorServer.Service.Settings;
using Xunit;

namespace PDFCreatorServer.Tests.ErrorReports
{
    /// <summary>
    /// Error reports of jobs that throw, as the service builds the server and its helper.
    /// </summary>
    public class ErrorReportTest : IDisposable
    {
        private readonly Container _container;
        private readonly Server _server;
        private readonly IErrorHandlingHelper _helper;
        private readonly string _errorLog;
        private readonly string _spool;
        /// <summary>
        /// Kept as a field so a test can point the queue at a writable folder while the server
        /// runs; the last test expects the server to pick up that change on this same object.
        /// </summary>
        private readonly ConversionProfile _queue;

        public ErrorReportTest()
        {
            TestEnvironment.Init();
            _container = ServiceBootstrapper.ConfigureContainer();
            // The target folder lies below a file, so creating it throws.
            var blocker = Path.Combine(TestEnvironment.NewFolder(), "file");
            File.WriteAllText(blocker, "");
            _queue = new ConversionProfile { Name = "A", Guid = "queue-a", TargetDirectory = Path.Combine(blocker, "out"), FileNameTemplate = "<Title>" };
            var settings = new ServerSettings { ServerAppSettings = { NumberOfThreads = 1 }, Queues = { _queue } };
            // The mapping routes jobs printed on "Printer A" to the queue, which is the printer
            // name Spool writes into every job.
            settings.ApplicationSettings.PrinterMappings.Add(new PrinterMapping { PrinterName = "Printer A", ProfileGuid = "queue-a" });
            // The settings are stored before the server is resolved on the last line of the
            // constructor.
            _container.GetInstance<IServerSettingsProvider>().UpdateSettings(settings);
            _spool = _container.GetInstance<IServerFolderProvider>().SpoolFolder;
            _errorLog = _container.GetInstance<IServerFolderProvider>().ErrorLogFolder;
            _helper = _container.GetInstance<IErrorHandlingHelper>();
            // The folder may not exist yet on a new machine. ClearReports follows GetAllErrors,
            // the same order the error tab test uses to remove reports of earlier runs.
            Directory.CreateDirectory(_errorLog);
            _helper.GetAllErrors();
            _helper.ClearReports();
            _server = _container.GetInstance<Server>();
        }

        public void Dispose()
        {
            // Only the first test starts the server, so the check avoids stopping one that never
            // ran.
            if (_server.IsRunning)
                _server.Stop();
            _container.Dispose();
        }

        private string Spool(string title)
        {
            // Each job gets its own folder under a fresh GUID, so jobs of one test never share a
            // folder in the spool.
            var folder = Path.Combine(_spool, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var inf = TestEnvironment.WriteJob(folder, "Printer A", title);
            _server.PrintJobSource.CreateNewPrintJob(inf);
            // The inf path is returned because the tests take its disappearance as the sign that
            // the server has taken the job.
            return inf;
        }

        /// <summary>
        /// The GUI's helper reads the reports that the service's helper saved.
        /// </summary>
        private static IErrorHandlingHelper ReadByTheGui()
        {
            // The helper comes from a container separate from _container, so the error log folder
            // is what joins the two helpers.
            return ServiceBootstrapper.ConfigureContainer().GetInstance<IErrorHandlingHelper>();
        }

        private void ConvertThrowingJobTwice()
        {
            _server.Start();
            var first = Spool("First");
            // The second job is spooled only once the first is gone and exactly one report exists,
            // so it fails while that report is already there.
            TestEnvironment.WaitFor(() => !File.Exists(first) && Directory.GetFiles(_errorLog, "*.err").Length == 1);
            var second = Spool("Second");
            // Here the wait is only for the second job to be taken; the caller then checks that
            // the report count stayed at one.
            TestEnvironment.WaitFor(() => !File.Exists(second));
        }

        [Fact]
        public void ThrowingJobLeavesOneReportAndTheServerGoesOn()
        {
            ConvertThrowingJobTwice();
            Assert.Single(Directory.GetFiles(_errorLog, "*.err"));
            // A writable folder lets the next job succeed, which shows the two failures did not
            // stop the server.
            _queue.TargetDirectory = TestEnvironment.NewFolder();
            Spool("After");
            TestEnvironment.WaitFor(() => File.Exists(Path.Combine(_queue.TargetDirectory, "After.pdf")));

            var report = ReadByTheGui().GetAllErrors().Single();
            var text = _container.GetInstance<ErrorHelper>().ComposeErrorText(report);
            Assert.Contains("IOException", text);
            // The license stand-in has no activation, so no key goes into the report.
            Assert.DoesNotContain("license-key", text);
        }

        [Fact]
        public void ReportIsSentToTheConfiguredAddress()
        {
            // The report is built and saved straight through the helper, with no job involved.
            _helper.BuildAndSaveReport(new InvalidOperationException("to be sent"));
            var gui = ReadByTheGui();
            var report = gui.GetAllErrors().Single();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:9010/");
                listener.Start();
                // GetContextAsync is called before the report is sent, so the incoming request
                // cannot be missed.
                var received = listener.GetContextAsync();
                gui.SendReport(report);
                // The wait is capped at 30 seconds; a timeout makes the assert fail instead of
                // hanging the test.
                Assert.True(received.Wait(TimeSpan.FromSeconds(30)));
                var request = received.Result.Request;
                // Sentry sends the envelope gzip-compressed.
                var body = new StreamReader(new GZipStream(request.InputStream, CompressionMode.Decompress)).ReadToEnd();
                // Closing the response lets the sender's request complete.
                received.Result.Response.Close();
                Assert.StartsWith("/api/1/", request.Url.AbsolutePath);
                Assert.Contains("to be sent", body);
            }
        }

        [Fact]
        public void AskingTwiceInARowSendsAllReportsOnce()
        {
            _helper.BuildAndSaveReport(new InvalidOperationException("to be sent"));
            var gui = ReadByTheGui();
            gui.StartWatchingLogDirectory();
            var worker = gui.SendAllReports();
            // A second call made while the first is still busy must return the same worker rather
            // than start another, so each report goes out once.
            Assert.Same(worker, gui.SendAllReports());
            // The test waits for the worker to finish so that sending does not outlive the test.
            TestEnvironment.WaitFor(() => !worker.IsBusy);
        }
    }
}
