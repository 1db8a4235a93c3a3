/*
 * Builds the server from the service container with two threads and two queues, A and B; each
 * queue writes to its own new folder and is mapped to Printer A or Printer B. Tests either write
 * jobs into the spool folder from the container's folder provider or announce them through the
 * PrintJobSource program's Main, invoked by reflection. They then wait for the PDFs to appear in
 * the queue folders. The settings are pushed into the provider before Server is resolved, and
 * Dispose stops a running server and disposes the container after each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using SimpleInjector;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.StartupInterface;
using taldario.PDFCreatorServer.Service;
using taldario.PDFCreatorServer.Service.ServiceCore;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.Service.ServiceCore.Wrapper;
using taldario.PDFCreatorServer.Service.Settings;
using Xunit;

namespace PDFCreatorServer.Tests.Service
{
    /// <summary>
    /// The server as the service builds it, with two queues mapped to two printers.
    /// </summary>
    public class ServerTest : IDisposable
    {
        private readonly Container _container;
        private readonly Server _server;
        /// <summary>
        /// Kept as fields so tests can read the target folders, and can change a queue before the
        /// server starts.
        /// </summary>
        private readonly ConversionProfile _queueA;
        private readonly ConversionProfile _queueB;
        private readonly string _spool;

        public ServerTest()
        {
            TestEnvironment.Init();
            _container = ServiceBootstrapper.ConfigureContainer();
            // Queue A names its files by title, and queue B by printer name and title, so the
            // output names show which queue converted a job.
            _queueA = new ConversionProfile { Name = "A", Guid = "queue-a", TargetDirectory = TestEnvironment.NewFolder(), FileNameTemplate = "<Title>" };
            _queueB = new ConversionProfile { Name = "B", Guid = "queue-b", TargetDirectory = TestEnvironment.NewFolder(), FileNameTemplate = "<PrinterName>-<Title>" };
            var settings = new ServerSettings { ServerAppSettings = { NumberOfThreads = 2 }, Queues = { _queueA, _queueB } };
            settings.ApplicationSettings.PrinterMappings.Add(new PrinterMapping { PrinterName = "Printer A", ProfileGuid = "queue-a" });
            settings.ApplicationSettings.PrinterMappings.Add(new PrinterMapping { PrinterName = "Printer B", ProfileGuid = "queue-b" });
            _container.GetInstance<IServerSettingsProvider>().UpdateSettings(settings);
            _spool = _container.GetInstance<IServerFolderProvider>().SpoolFolder;
            _server = _container.GetInstance<Server>();
        }

        public void Dispose()
        {
            if (_server.IsRunning)
                _server.Stop();
            _container.Dispose();
        }

        /// <summary>
        /// Each job gets its own GUID-named subfolder of the spool, so jobs with the same title do
        /// not overwrite each other's files; returns the path of the written .inf.
        /// </summary>
        private string SpoolJob(string printer, string title, string postScript = null)
        {
            var folder = Path.Combine(_spool, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return TestEnvironment.WriteJob(folder, printer, title, postScript);
        }

        [Fact]
        public void JobsAreConvertedIntoTheFolderOfTheirPrintersQueue()
        {
            _server.Start();
            _server.PrintJobSource.CreateNewPrintJob(SpoolJob("Printer A", "Report"));
            // This is a second job with the same title on Printer A, so its output becomes
            // Report_2.pdf because Report.pdf is already taken.
            _server.PrintJobSource.CreateNewPrintJob(SpoolJob("Printer A", "Report"));
            _server.PrintJobSource.CreateNewPrintJob(SpoolJob("Printer B", "Offer"));

            TestEnvironment.WaitFor(() => Directory.GetFiles(_queueA.TargetDirectory).Length == 2 && Directory.GetFiles(_queueB.TargetDirectory).Length == 1);
            Assert.Equal(new[] { "Report.pdf", "Report_2.pdf" }, Directory.GetFiles(_queueA.TargetDirectory).Select(Path.GetFileName).OrderBy(n => n));
            // Queue B's template turns printer Printer B and title Offer into Printer B-Offer.pdf.
            Assert.Equal("Printer B-Offer.pdf", Path.GetFileName(Directory.GetFiles(_queueB.TargetDirectory).Single()));
            Assert.StartsWith("%PDF", File.ReadAllText(Directory.GetFiles(_queueB.TargetDirectory).Single()));
            // The spooled files of finished jobs are gone.
            TestEnvironment.WaitFor(() => !Directory.EnumerateFiles(_spool, "*", SearchOption.AllDirectories).Any());
        }

        [Fact]
        public void JobsLeftInTheSpoolAreConvertedAtStart()
        {
            // The job is written before Start, so the server has to find it at start-up.
            SpoolJob("Printer A", "Leftover");
            _server.Start();
            TestEnvironment.WaitFor(() => File.Exists(Path.Combine(_queueA.TargetDirectory, "Leftover.pdf")));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void BrokenJobIsCleanedUpAndTheServerGoesOn(bool storeFailedJobs)
        {
            var appSettings = _container.GetInstance<IServerSettingsProvider>().Settings.ServerAppSettings;
            // The settings object from the provider is changed in place before the server starts.
            appSettings.DoesStoreFailedJobs = storeFailedJobs;
            appSettings.FailedJobsFolder = TestEnvironment.NewFolder();
            _server.Start();
            // Content that is not valid PostScript makes the conversion fail.
            var broken = SpoolJob("Printer A", "Broken", "%!PS\nthis is not postscript { showpage\n");
            _server.PrintJobSource.CreateNewPrintJob(broken);
            // Waits until the broken job's .inf is gone from the spool before the next job is
            // sent.
            TestEnvironment.WaitFor(() => !File.Exists(broken));
            _server.PrintJobSource.CreateNewPrintJob(SpoolJob("Printer A", "After"));
            TestEnvironment.WaitFor(() => File.Exists(Path.Combine(_queueA.TargetDirectory, "After.pdf")));
            // Only After.pdf is in queue A's folder, so the broken job left no output.
            Assert.Single(Directory.GetFiles(_queueA.TargetDirectory));
            // Only with the setting on are the failed job's files kept, in a folder of their own.
            var name = Path.GetFileNameWithoutExtension(broken);
            // With storing on, both files of the broken job are found, searching every subfolder;
            // with it off, the folder stays empty.
            Assert.Equal(storeFailedJobs ? new[] { name + ".inf", name + ".ps" } : new string[0],
                Directory.GetFiles(appSettings.FailedJobsFolder, "*", SearchOption.AllDirectories).Select(Path.GetFileName).OrderBy(f => f));
        }

        [Fact]
        public void AnnouncedJobWithoutInfIsDroppedAndTheServerGoesOn()
        {
            _server.Start();
            var program = Assembly.Load("PrintJobSource").GetType("taldario.PDFCreator.Server.PrintJobSource.Program");
            var main = program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            // A typing mistake in the path: the announced .inf does not exist.
            main.Invoke(null, new object[] { new[] { "/InfoDataFile=" + Path.Combine(TestEnvironment.NewFolder(), "typo", "typo.inf") } });
            // A valid job announced right after the missing one shows that the server still
            // converts.
            main.Invoke(null, new object[] { new[] { "/InfoDataFile=" + TestEnvironment.WriteJob(TestEnvironment.NewFolder(), "Printer A", "After") } });
            TestEnvironment.WaitFor(() => File.Exists(Path.Combine(_queueA.TargetDirectory, "After.pdf")));
            TestEnvironment.WaitFor(() => !Directory.EnumerateFiles(_spool, "*", SearchOption.AllDirectories).Any());
            Assert.Single(Directory.GetFiles(_queueA.TargetDirectory));
            // No spool folder is made for the job whose .inf is missing.
            Assert.False(Directory.Exists(Path.Combine(_spool, "typo")));
            Assert.True(_server.IsRunning);
        }

        [Fact]
        public void SplitDocumentOfAnAnnouncedJobComesBackAsANewJob()
        {
            _server.Start();
            var folder = TestEnvironment.NewFolder();
            var inf = TestEnvironment.WriteJob(folder, "Printer A", "Whole");
            File.WriteAllText(Path.Combine(folder, "rest.ps"), "%!PS\n72 700 moveto (Rest) show showpage\n");
            // Names rest.ps as the split document of the same job.
            File.AppendAllText(inf, "[Job]\nSplitDocument=rest.ps\n");
            var program = Assembly.Load("PrintJobSource").GetType("taldario.PDFCreator.Server.PrintJobSource.Program");
            program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { "/InfoDataFile=" + inf } });
            TestEnvironment.WaitFor(() => Directory.GetFiles(_queueA.TargetDirectory).Length == 2);
            // The split part is converted under the same title, so it becomes Whole_2.pdf next to
            // Whole.pdf.
            Assert.Equal(new[] { "Whole.pdf", "Whole_2.pdf" }, Directory.GetFiles(_queueA.TargetDirectory).Select(Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void ForwardedResultIsConvertedByTheFurtherQueue()
        {
            _queueA.ForwardToFurtherProfile.Enabled = true;
            _queueA.ForwardToFurtherProfile.ProfileGuid = "queue-b";
            // Queue B's template is set to the title alone, so the forwarded output keeps the name
            // Forwarded.pdf.
            _queueB.FileNameTemplate = "<Title>";
            _server.Start();
            _server.PrintJobSource.CreateNewPrintJob(SpoolJob("Printer A", "Forwarded"));
            TestEnvironment.WaitFor(() => File.Exists(Path.Combine(_queueB.TargetDirectory, "Forwarded.pdf")));
            // Queue A still writes its own result as well.
            Assert.True(File.Exists(Path.Combine(_queueA.TargetDirectory, "Forwarded.pdf")));
        }

        [Fact]
        public void ServiceDoesNotStartWithoutAPrinter()
        {
            // All PDFCreator printers are removed so the startup check finds none; the finally
            // block adds them back by name.
            var printers = new taldario.PDFCreator.Core.Printing.Printer.PrinterProvider().GetPDFCreatorPrinters();
            foreach (var printer in printers)
                TestEnvironment.PrinterHelper("/DeletePrinter=" + printer);
            try
            {
                var failed = Assert.Throws<StartupConditionFailedException>(() => _container.GetInstance<ICheckAllStartupConditions>().CheckAll());
                // With no printer, the startup checks fail with exit code 1.
                Assert.Equal(1, failed.ExitCode);
            }
            finally
            {
                foreach (var printer in printers)
                    TestEnvironment.PrinterHelper("/AddPrinter=" + printer);
            }
        }

        [Fact]
        public void StopEndsWithinThirtySeconds()
        {
            _server.Start();
            var started = DateTime.Now;
            _server.Stop();
            Assert.False(_server.IsRunning);
            // Stop must return within thirty seconds and leave the server not running.
            Assert.True(DateTime.Now - started < TimeSpan.FromSeconds(30));
        }
    }
}
