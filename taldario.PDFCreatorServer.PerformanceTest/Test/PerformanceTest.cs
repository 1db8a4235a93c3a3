/*
 * Measures how fast the PDFCreator server service turns print jobs into output files for one
 * preset. The constructor prepares the machine: it stops the service, deletes existing PDFCreator
 * printers and adds numbered test printers. It then rewrites the server settings to use a single
 * queue that writes to a cleared temp folder, and saves them. RunTest times one run, either by
 * spooling all jobs before starting the service or by starting the service and spooling at once,
 * and the run ends when the output folder holds exactly the expected number of files. Jobs are
 * spooled by external PerformanceTestPrinter.exe processes, one per printer, launched from
 * parallel STA threads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using NLog;
using taldario.PDFCreator.Core.Services.Logging;
using taldario.PDFCreator.UI.Presentation.Assistants;
using taldario.PDFCreator.UI.Presentation.Wrapper;
using taldario.PDFCreatorServer.PerformanceTest.Result;
using taldario.PDFCreatorServer.Service.ServiceCore.Factories;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.Service.ServiceCore.Wrapper;
using taldario.PDFCreatorServer.UI.Presentation.Helper;
using taldario.PDFCreator.Core.Printing.Printer;
using IServiceFactory = taldario.PDFCreatorServer.UI.Presentation.Helper.IServiceFactory;

namespace taldario.PDFCreatorServer.PerformanceTest.Test
{
    public class PerformanceTest
    {
        private readonly GeneralSettings _settings;
        private readonly IServerFolderProvider _tempFolderProvider;
        private readonly IUacAssistant _uacAssistant;

        private readonly string _documentName;
        private readonly int _numberOfJobs;
        private readonly int _numberOfPrinters;
        private readonly int _numberOfThreads;
        private PdfCreatorService _service;
        /// <summary>
        /// Printer names are this prefix plus an index from 0 to printers minus 1. AddNewPrinters
        /// and CreatePrintJobs build them the same way and must stay in step.
        /// </summary>
        private readonly string _printerNameBase = "PDFCreator_PerformanceTest_Printer_";

        private readonly IServerSettingsManager _serverSettingsManager;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private string _targetDirectory;

        private readonly IPrinterProvider _printerProvider;

        public PerformanceTest(Preset preset, GeneralSettings settings,
            IServerFolderProvider tempFolderProvider, IUacAssistant uacAssistant,
            IServerSettingsManager serverSettingsManager, IPrinterProvider printerProvider)
        {
            _settings = settings;
            _tempFolderProvider = tempFolderProvider;
            _uacAssistant = uacAssistant;
            _serverSettingsManager = serverSettingsManager;
            _printerProvider = printerProvider;

            _numberOfPrinters = preset.Printers;
            _numberOfThreads = preset.Threads;
            _numberOfJobs = preset.Jobs;
            _documentName = preset.Document;

            // Setup runs here, so building a test already changes printers and server settings.
            // The output folder is emptied on each build, which keeps an earlier run's files out
            // of this run's count.
            Setup();
        }

        private void Setup()
        {
            // Order matters: the service is stopped before printers and settings change, and
            // AdjustSettings loads the settings before editing them. SaveSettings then stores the
            // edited copy.
            StopServiceIfRunning();
            RemoveExistingPrinters();
            AddNewPrinters(_settings.OnePortPerPrinter);
            AdjustSettings();

            _serverSettingsManager.SaveSettings(_serverSettingsManager.Settings);
        }

        public TestResult RunTest()
        {
            TimeSpan elapsedTime;

            if (_settings.CreatePrintJobsFirst)
                elapsedTime = RunTestCreatingPrintJobsBeforehand();
            else
                elapsedTime = RunTestAndCreatePrintJobsSimultaneously();

            // Truncated to whole milliseconds: 12,345 ms for 100 jobs gives 123.45, stored as 123.
            var msPerJob = elapsedTime.TotalMilliseconds / _numberOfJobs;
            return new TestResult(elapsedTime, (int)msPerJob);
        }

        private TimeSpan RunTestCreatingPrintJobsBeforehand()
        {
            var stopWatch = new Stopwatch();
            CreatePrintJobs();
            StartService();
            {
                // The clock starts only after the service has been started, so it measures the
                // processing of jobs already spooled, not their creation.
                stopWatch.Start();
                WaitUntilAllFilesAreThere(_targetDirectory, _numberOfJobs);
                stopWatch.Stop();
            }
            StopServiceIfRunning();
            return stopWatch.Elapsed;
        }

        private TimeSpan RunTestAndCreatePrintJobsSimultaneously()
        {
            var stopWatch = new Stopwatch();
            StartService();
            // Here the timing includes spooling, since the printer processes run while the service
            // is already handling jobs.
            stopWatch.Start();
            CreatePrintJobs();
            WaitUntilAllFilesAreThere(_targetDirectory, _numberOfJobs);
            stopWatch.Stop();
            
            return stopWatch.Elapsed;
        }

        private void StartService()
        {
            _logger.Info("Starting Service");
            _service.Start();
        }

        /// <summary>
        /// Polls every 50 ms with no time limit and also counts files in subfolders. It returns
        /// only on an exact match, so a folder holding more files than expected keeps it waiting.
        /// </summary>
        private void WaitUntilAllFilesAreThere(string folder, int numFiles, string searchPattern = "*.*")
        {
            _logger.Info($"Waiting for {numFiles} files");
                
            while (!Directory.Exists(folder) ||
                   Directory.EnumerateFiles(folder, searchPattern, SearchOption.AllDirectories).Count() != numFiles)
                    Thread.Sleep(50);
            _logger.Info("All files found");
        }

        private void CreatePrintJobs()
        {
            _logger.Info("Creating {0} Printjobs with {1} printers", _numberOfJobs, _numberOfPrinters);

            var threads = new List<Thread>();
            // Jobs are spread evenly and the remainder goes to the first printers: 10 jobs on 3
            // printers give 4, 3 and 3. Zero printers throws DivideByZeroException here.
            var jobsPerPrinter = _numberOfJobs / _numberOfPrinters;
            var extraJobs = _numberOfJobs % _numberOfPrinters;
            for (var i = 0; i < _numberOfPrinters; i++)
            {
                var printerName = _printerNameBase + i;
                var numberOfJobs = jobsPerPrinter;
                if (extraJobs > 0)
                {
                    numberOfJobs++;
                    extraJobs--;
                }
                // printerName and numberOfJobs are declared inside the loop, so each thread's
                // lambda captures its own values rather than those of the last iteration.
                var t = new Thread(() => CreatePrintJobs(printerName, numberOfJobs));
                t.SetApartmentState(ApartmentState.STA);
                threads.Add(t);
                t.Start();
            }
            // Joining waits until every printer process has exited, that is until all jobs are
            // spooled, before the method goes on.
            foreach (var thread in threads)
                thread.Join();

            _logger.Info("Waiting for jobs");
            var infFolder = _tempFolderProvider.SpoolFolder;

            //When we create the jobs beforehand, we only wait until the inf files are there - the service will wait until the jobs are completed.
            if (_settings.CreatePrintJobsFirst)
                WaitUntilAllFilesAreThere(infFolder, _numberOfJobs, "*.inf");
        }


        private void AdjustSettings()
        {
            LoadSettings();

            _serverSettingsManager.Settings.ServerAppSettings.NumberOfThreads = _numberOfThreads;

            _serverSettingsManager.Settings.ApplicationSettings.JobHistory.Enabled = false;
            _serverSettingsManager.Settings.ApplicationSettings.UsageStatistics.Enable = false;

            CreateQueue();

            SetPrinterMappingsQueueId();
        }

        private void SetPrinterMappingsQueueId()
        {
            foreach (var mapping in _serverSettingsManager.Settings.ApplicationSettings.PrinterMappings)
            {
                // "1" matches the Guid given to the queue in CreateQueue, which AdjustSettings
                // runs first, so every mapping points at that queue.
                mapping.ProfileGuid = "1";
            }
        }

        private void CreateQueue()
        {
            var settings = _serverSettingsManager.Settings;
            
            // All existing queues are removed, so TheQueue is the only queue left.
            settings.Queues.Clear();

            var queue = ConversionProfileFactory.BuildConversionProfile();
            queue.Name = "TheQueue";
            queue.Guid = "1";

            //This increases the total time since PDFCreator has to lock a file before writing
            queue.FileNameTemplate = queue.FileNameTemplate + "_<Counter>";

            _targetDirectory = Path.Combine(Path.GetTempPath(), "PDFCreator-PerformanceTest\\OutputFiles");

            //create directory if needed and delete existing files
            if (!Directory.Exists(_targetDirectory))
                Directory.CreateDirectory(_targetDirectory);
            // Only files directly in the folder are deleted. Files in subfolders would still be
            // counted by WaitUntilAllFilesAreThere.
            foreach (var file in Directory.GetFiles(_targetDirectory))
            {
                File.Delete(file);
            }
            
            queue.TargetDirectory = _targetDirectory;

            settings.Queues.Add(queue);
        }

        private void AddNewPrinters(bool singlePort)
        {
            var printerNames = Enumerable.Range(0, _numberOfPrinters).Select(i => _printerNameBase + i).ToArray();

            _uacAssistant.AddPrinters(printerNames, singlePort);
        }

        private void LoadSettings()
        {
            _serverSettingsManager.LoadSettings();
        }

        private void RemoveExistingPrinters()
        {
            foreach (var printer in _printerProvider.GetPDFCreatorPrinters())
            {
                _uacAssistant.DeletePrinter(new[] { printer });
            }
        }

        private void StopServiceIfRunning()
        {
            // A new service wrapper is created on each call and kept in _service, which
            // StartService uses later.
            _service = new PdfCreatorService(new ServiceControllerWrapper(new ServiceFactory()),
                new DispatcherFactory());
            if (_service.IsRunning())
                _service.Stop();
        }

        private void CreatePrintJobs(string printerName, int numberOfJobs)
        {
            var documentPath = Path.GetFullPath(Path.Combine(_settings.PrintDocumentsFolder, _documentName));

            // For example /PrinterName=PDFCreator_PerformanceTest_Printer_0 /NumberOfJobs=4
            // /Document="<path>". The path is quoted so that spaces in it survive, and /log is
            // added when LoggingHelper.LogFile is set.
            var arguments = $"/PrinterName={printerName} /NumberOfJobs={numberOfJobs} /Document=\"{documentPath}\"";
            if (LoggingHelper.LogFile != null)
                arguments += " /log";

            using var process = new Process();
            var startInfo = new ProcessStartInfo("PerformanceTestPrinter.exe", arguments);
            startInfo.UseShellExecute = false;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;

            process.StartInfo = startInfo;
            process.Start();
            // Blocks this worker thread until the process exits. A process that never exits keeps
            // CreatePrintJobs waiting in its Join.
            process.WaitForExit();
        }
    }
}
