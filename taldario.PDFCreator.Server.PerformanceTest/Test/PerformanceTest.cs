/*
 * Runs one timed measurement for a preset. The constructor does all setup right away. It stops the
 * service, deletes the existing PDFCreator printers and adds one test printer per preset printer.
 * It then writes settings with one queue whose output goes to an emptied temp folder. RunTest then
 * starts the service and spawns helper processes that print the document. It counts output files
 * until there is one per job. The elapsed time and the time per job become TestResult.
 * Constructing an instance therefore changes the machine's printers and the saved settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using taldario.PDFCreator.Core.Settings;
using taldario.PDFCreator.Server.Factories;
using taldario.PDFCreator.Server.GUI;
using taldario.PDFCreator.Server.PerformanceTest.Settings;
using taldario.PDFCreator.Server.PerformanceTest.Result;
using taldario.PDFCreator.Server.Settings;
using taldario.PDFCreator.Shared.Assistants;
using taldario.PDFCreator.Shared.Helper;
using taldario.PDFCreator.Shared.Helper.Logging;
using Queue=taldario.PDFCreator.Server.Settings.Queue;
using NLog;

namespace taldario.PDFCreator.Server.PerformanceTest.Test
{
  /// <summary>
  /// This class manages the performance test, i.e. setting up printers and settings and executing print jobs as well as waiting for the jobs to be finished.
  /// </summary>
  internal class PerformanceTest
  {
    /// <summary>
    /// Printer i is named with this prefix plus i (0 to Printers-1); AddNewPrinters and
    /// CreatePrintJobs must build the same names.
    /// </summary>
    private readonly string _printerNameBase = "PDFCreator_PerformanceTest_Printer_";
    private Logger _logger = LogManager.GetCurrentClassLogger();

    private readonly string _documentName;
    private readonly int _numberOfJobs;
    private readonly int _numberOfPrinters;
    private readonly int _numberOfThreads;

    private PdfCreatorService _service;
    private SettingsManager _settingsManager;
    /// <summary>
    /// Set by CreateQueue during Setup and then polled by WaitUntilAllFilesAreThere.
    /// </summary>
    private string _targetDirectory;

    public PerformanceTest(Preset preset)
    {
      _numberOfPrinters = preset.Printers;
      _numberOfThreads = preset.Threads;
      _numberOfJobs = preset.Jobs;
      _documentName = preset.Document;

      Setup();
    }

    public TestResult TestResult { get; private set; }
    public bool CreatePrintJobsFirst { get; set; }

    #region Setup

    /// <summary>
    /// The order matters. LoadSettings inside AdjustSettings creates _settingsManager, which the
    /// save needs. The settings are saved before RunTest starts the service.
    /// </summary>
    private void Setup()
    {
      StopServiceIfRunning();
      RemoveExistingPrinters();
      AddNewPrinters();
      AdjustSettings();
      _settingsManager.SaveSettings(_settingsManager.Settings);
    }

    #endregion

    #region Testrun

    public void RunTest()
    {
      TimeSpan totalTime = CreatePrintJobsFirst ? RunTestCreatingPrintJobsBeforehand() : RunTestAndCreatePrintJobsSimultaneously();

      // With 5 jobs and 2501 ms total this gives 500.2, truncated to 500 by the cast.
      var msPerJob = (totalTime.TotalMilliseconds / _numberOfJobs);

      TestResult = new TestResult(totalTime, (int)msPerJob);
    }

    /// <summary>
    /// Creates print jobs and then measures the time until all have been processed by the service
    /// </summary>
    /// <returns>Elapsed time for creating all jobs and processing them in the service</returns>
    private TimeSpan RunTestCreatingPrintJobsBeforehand()
    {
      // The stopwatch starts only after the jobs are spooled and the service is started, so this
      // mode times processing alone.
      var sw = new Stopwatch();
      //Create Print Jobs
      CreatePrintJobs();

      StartService();

      //Start measuring time
      sw.Start();
      WaitUntilAllFilesAreThere();
      sw.Stop();

      //Ends service
      StopServiceIfRunning();

      //Return time difference
      return sw.Elapsed;
    }


    /// <summary>
    /// Creates print jobs and measures the time until all jobs have been processed.
    /// </summary>
    /// <returns>Elapsed time for processing all jobs</returns>
    private TimeSpan RunTestAndCreatePrintJobsSimultaneously()
    {
      var sw = new Stopwatch();

      // Here creating the jobs falls inside the measured time, since the service is already
      // running while they are printed.
      StartService();
      sw.Start();
      CreatePrintJobs();
      WaitUntilAllFilesAreThere();
      sw.Stop();

      return sw.Elapsed;
    }

    private void StartService()
    {
      _logger.Info("Starting Service");
      _service.Start();
    }

    private void WaitUntilAllFilesAreThere()
    {
      _logger.Info("Waiting for output files");
      // Works because CreateQueue empties the folder, so the count starts at zero and must reach
      // exactly one file per job.
      while (Directory.EnumerateFiles(_targetDirectory).Count() != _numberOfJobs)
      {
        Thread.Sleep(50);
      }
      _logger.Info("All output files found");
    }

    private void CreatePrintJobs()
    {
      _logger.Info("Creating {0} Printjobs with {1} printers", _numberOfJobs, _numberOfPrinters);
      var threads = new List<Thread>();

      // Spreads jobs evenly, giving the remainder to the first printers: 7 jobs on 3 printers
      // gives 3, 2 and 2. Printers must be at least 1, or the division throws.
      var jobsPerPrinter = _numberOfJobs / _numberOfPrinters;
      var extraJobs = _numberOfJobs % _numberOfPrinters;

      for (int i = 0; i < _numberOfPrinters; i++)
      {
        string printerName = _printerNameBase + i;
        int numberOfJobs = jobsPerPrinter;
        if (extraJobs > 0)
        {
          numberOfJobs++;
          extraJobs--;
        }

        // printerName and numberOfJobs are declared inside the loop, so each thread captures its
        // own values.
        var t = new Thread(() => CreatePrintJobs(printerName, numberOfJobs));
        t.SetApartmentState(ApartmentState.STA);
        threads.Add(t);
        t.Start();
      }

      // Each thread blocks until its helper process exits, so after these joins all printing
      // processes are done.
      foreach (var thread in threads)
      {
        thread.Join();
      }
      _logger.Info("Waiting for jobs");

      var spoolDir = Path.Combine(new TempPathWrapper().TempFolder, "Spool");
      // When the jobs are created first, waits until the spool folder holds two files per job; a
      // running service takes them from the spool meanwhile. Like the output wait, it has no
      // timeout and hangs if the count is never reached exactly.
      while (CreatePrintJobsFirst && Directory.EnumerateFiles(spoolDir).Count() != _numberOfJobs * 2)
      {
        Thread.Sleep(100);
      }
      _logger.Info("All jobs found in spool");
    }

    #endregion

    #region Settings

    private void AdjustSettings()
    {
      LoadSettings();
      _settingsManager.Settings.GeneralSettings.NumberOfThreads = _numberOfThreads;

      CreateQueue();
      SetPrinterMappingsQueueId();
    }

    private void SetPrinterMappingsQueueId()
    {
      foreach (var printerMapping in _settingsManager.Settings.GeneralSettings.PrinterMappings)
      {
        // Points every mapping at the queue CreateQueue adds with Id 1, since the old queues were
        // cleared.
        printerMapping.QueueId = 1;
      }
    }

    private void CreateQueue()
    {
      var settings = _settingsManager.Settings;
      settings.Queues.Clear();
      var newQueue = new Queue
                         {
                           Name = "TheQueue",
                           Id= 1
                         };
      var conversionProfile = ConversionProfileFactory.BuildConversionProfile();
      // Appends a counter token to the profile's file name template, so that each job's output can
      // get a distinct file name and be counted.
      conversionProfile.FileNameTemplate += "_<Counter>";
      _targetDirectory = Path.Combine(Path.GetTempPath(), @"PDFCreator-PerformanceTest\OutputFiles");
      if (!Directory.Exists(_targetDirectory))
        Directory.CreateDirectory(_targetDirectory);

      // Only files directly in the folder are deleted; leftovers would break the exact file count.
      foreach (var file in Directory.GetFiles(_targetDirectory))
      {
        File.Delete(file);
      }

      conversionProfile.AutoSave.TargetDirectory = _targetDirectory;
      newQueue.ConversionProfile = conversionProfile;

      settings.Queues.Add(newQueue);
    }



    #endregion

    #region Printer

    private void AddNewPrinters()
    {
      for (int i = 0; i < _numberOfPrinters; i++)
      {
        string printerName = _printerNameBase + i;
        new UacAssistant().AddPrinter(printerName);
      }
    }

    private void LoadSettings()
    {
      _settingsManager = new SettingsManager();
      _settingsManager.LoadSettings();
    }

    private void RemoveExistingPrinters()
    {

      // Deletes every printer the helper reports, not only ones made by earlier test runs.
      foreach (var printerName in new PrinterHelper().GetPDFCreatorPrinters())
      {
        new UacAssistant().DeletePrinter(printerName);
      }
    }

    #endregion

    #region Service
    private void StopServiceIfRunning()
    {
      // A new service object is made on each call and kept for StartService.
      _service = new PdfCreatorService();

      if (_service.IsRunning())
        _service.Stop();
    }

    #endregion

    #region Printing

    private void CreatePrintJobs(string printerName, int numberOfJobs)
    {
      // Both the document folder and the helper executable are resolved against the current
      // directory. The process is waited on, so this call blocks its thread until the helper
      // exits.
      var documentPath = Path.GetFullPath(Path.Combine("PrintDocuments", _documentName));
      var arguments = string.Format("/PrinterName={0} /NumberOfJobs={1} /Document=\"{2}\"", printerName, numberOfJobs, documentPath);
      if (LoggingHelper.LogFile != null)
        arguments += " /log";
      var startInfo = new ProcessStartInfo(@"PerformanceTestPrinter.exe", arguments);
      startInfo.UseShellExecute = false;
      startInfo.WindowStyle = ProcessWindowStyle.Hidden;

      using var printProcess = new Process();
      printProcess.StartInfo = startInfo;
      printProcess.Start();

      printProcess.WaitForExit();
    }

    #endregion
  }
}
