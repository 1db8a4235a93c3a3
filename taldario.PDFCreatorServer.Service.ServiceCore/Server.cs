/*
 * Wires the print service together: Start prepares the print queues and the job source, subscribes
 * to new-job events, feeds jobs already sitting in the spool into the queues, then begins polling
 * and the daily temp clean-up. New and leftover jobs take the same path, reading the .inf file
 * into a JobInfo and adding it to the queue manager. Stop undoes this in roughly reverse order.
 */
using System;
using System.Reflection;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreatorServer.Service.ServiceCore.JobProcessing;
using taldario.PDFCreatorServer.Service.ServiceCore.PrintJobSource;
using NLog;

namespace taldario.PDFCreatorServer.Service.ServiceCore
{
    public class Server
    {
        private readonly IJobInfoManager _jobInfoManager;
        private readonly IPeriodicTempFolderCleaner _periodicTempFolderCleaner;

        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public Server(IJobFinder jobFinder, IPrintJobSource printJobSource, IJobInfoManager jobInfoManager, IPrintQueueManager printQueueManager, IPeriodicTempFolderCleaner periodicTempFolderCleaner)
        {
            _jobInfoManager = jobInfoManager;
            _periodicTempFolderCleaner = periodicTempFolderCleaner;
            PrintJobSource = printJobSource;
            PrintQueueManager = printQueueManager;
            JobFinder = jobFinder;

            _logger.Info("PDFCreator Server version {0} initialized", Assembly.GetExecutingAssembly().GetName().Version);
        }

        public IJobFinder JobFinder { get; set; }

        public IPrintJobSource PrintJobSource { get; set; }

        public IPrintQueueManager PrintQueueManager { get; set; }

        public bool IsRunning { get; set; }

        private void HandleNewPrintEvent(object sender, JobInfoEventArgs jobInfoEventArgs)
        {
            CreateNewJobInfo(jobInfoEventArgs.InfFilePath);
        }

        private void CreateNewJobInfo(string infFilePath)
        {
            JobInfo jobInfo;
            try
            {
                jobInfo = _jobInfoManager.ReadFromInfFile(infFilePath);
            }
            catch (System.IO.FileNotFoundException)
            {
                return;
            }

            _logger.Info("Recieved new job:" + infFilePath);
            PrintQueueManager.AddJobInfoToCorrectQueue(jobInfo);
        }

        public void Start()
        {
            PrintQueueManager.Initialize();

            PrintJobSource.Init();
            // The handler is attached before the spool scan, so jobs that arrive while the scan
            // runs still reach the queues through the event.
            PrintJobSource.NewJob += HandleNewPrintEvent;
            FindExistingJobs();
            PrintQueueManager.StartPollingQueues();
            IsRunning = true;

            _periodicTempFolderCleaner.Start();
        }

        private void FindExistingJobs()
        {
            try
            {
                JobFinder.HandleJobAction = CreateNewJobInfo;
                JobFinder.FindSpooledJobs();
            }
            catch (Exception ex)
            {
                _logger.Error($"ERROR: {ex}");
            }
        }

        public void Stop()
        {
            // Unsubscribing first keeps new jobs from being queued while the queues are being
            // stopped.
            PrintJobSource.NewJob -= HandleNewPrintEvent;

            PrintQueueManager.StopPollingQueues(true, TimeSpan.FromSeconds(30));

            PrintJobSource.Shutdown();

            IsRunning = false;

            _periodicTempFolderCleaner.Stop();
        }
    }
}
