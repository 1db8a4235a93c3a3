/*
 * Runs print jobs on a bounded thread pool and tracks free and idle workers.
 * WaitForAvailableWorker blocks until a pool thread is free, after which MakeWorkerDoWork starts a
 * job. The pool's finish event wakes waiters through WorkerResetEvent and sets Idle once every
 * thread is free again. On a pool thread, DoWork builds a job from a copy of the profile and runs
 * a workflow; on success it raises SplitJobCreated for a split-off document, and on failure it
 * cleans up. Settings changes resize the pool, and all pool bookkeeping happens under a lock on
 * the instance.
 */
using NLog;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Services.Logging;
using taldario.PDFCreator.Core.Workflow;
using taldario.PDFCreatorServer.Service.ServiceCore.Factories;
using taldario.PDFCreatorServer.Service.ServiceCore.Helper;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.Service.ServiceCore.Threading;
using taldario.PDFCreatorServer.Service.ServiceCore.Wrapper;
using SystemInterface.IO;
using System;
using System.Linq;
using System.Text;
using System.Threading;

namespace taldario.PDFCreatorServer.Service.ServiceCore.JobProcessing
{
    public class WorkerManager : IWorkerManager
    {
        private readonly IFile _file;
        private readonly IServerSettingsProvider _serverSettingsProvider;
        private readonly IErrorHandlingHelper _errorHandlingHelper;
        private readonly IJobCleanUp _jobCleanUp;
        private readonly ILogCollector _logCollector;
        private readonly IServerJobBuilder _serverJobBuilder;
        private readonly IJobInfoDuplicator _jobInfoDuplicator;
        private readonly IThreadPool _threadPool;
        private readonly IWorkflowFactory _workflowFactory;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set whenever a pool thread finishes, and reset only when HasAvailableWorker finds no
        /// free thread; WaitForAvailableWorker blocks on it.
        /// </summary>
        public AutoResetEventWrapper WorkerResetEvent { get; set; } = new AutoResetEventWrapper(false);

        /// <summary>
        /// Set while no job runs. It starts set, is reset before each thread start, and is set
        /// again when free threads equal MaxThreads, e.g. 4 of 4.
        /// </summary>
        public ManualResetEventSlim Idle { get; } = new ManualResetEventSlim(true);

        public WorkerManager(IThreadPool threadPool, IWorkflowFactory workflowFactory, IFile file, IServerSettingsProvider serverSettingsProvider, IErrorHandlingHelper errorHandlingHelper, IJobCleanUp jobCleanUp, ILogCollector logCollector, IServerJobBuilder serverJobBuilder, IJobInfoDuplicator jobInfoDuplicator)
        {
            _threadPool = threadPool;
            _threadPool.ThreadFinishedEventHandler += WorkerAvailable;
            _workflowFactory = workflowFactory;
            _file = file;
            _serverSettingsProvider = serverSettingsProvider;
            _errorHandlingHelper = errorHandlingHelper;
            _jobCleanUp = jobCleanUp;
            _logCollector = logCollector;
            _serverJobBuilder = serverJobBuilder;
            _jobInfoDuplicator = jobInfoDuplicator;

            // The pool follows NumberOfThreads only once a settings change is raised; nothing is
            // resized here.
            _serverSettingsProvider.SettingsChanged += ServerSettingsProviderOnSettingsChanged;
        }

        private void ServerSettingsProviderOnSettingsChanged(object sender, EventArgs e)
        {
            lock (this)
            {
                // Runs under the same lock as the availability checks, so MaxThreads does not
                // change in the middle of one.
                _threadPool?.SetMaxThreads(_serverSettingsProvider.Settings.ServerAppSettings.NumberOfThreads);
            }
        }

        private void WorkerAvailable(object sender, EventArgs e)
        {
            lock (this)
            {
                // Set under the lock, so it cannot fall between the check and the Reset in
                // HasAvailableWorker and be erased.
                WorkerResetEvent.Set();
                var availWorkers = _threadPool.GetAvailableThreads();
                _logger.Trace($"Available thread: {availWorkers}/{_threadPool.MaxThreads}");
                if (_threadPool.MaxThreads == availWorkers)
                    Idle.Set();
            }
        }

        /// <summary>
        /// Without a free thread the event is reset under the lock. A later finish sets it under
        /// the same lock, so that signal cannot be erased before the caller waits.
        /// </summary>
        private bool HasAvailableWorker()
        {
            lock (this)
            {
                if (_threadPool.GetAvailableThreads() > 0)
                    return true;

                WorkerResetEvent.Reset();
                return false;
            }
        }

        public void WaitForAvailableWorker()
        {
            // The wait runs outside the lock, so WorkerAvailable can still take the lock and
            // release this caller.
            if (!HasAvailableWorker())
                WorkerResetEvent.WaitOne();
        }

        public void MakeWorkerDoWork(JobInfo jobInfo, ConversionProfile profile)
        {
            lock (this)
            {
                // Reset and start happen under one lock, so WorkerAvailable cannot see all threads
                // free between them and set Idle while this job starts.
                Idle.Reset();
                _threadPool.StartThread(() => DoWork(jobInfo, profile));
            }
        }

        public event EventHandler<SplitJobEventArgs> SplitJobCreated;

        private void DoWork(JobInfo jobInfo, ConversionProfile profile)
        {
            // A job whose INF file is gone is dropped with no cleanup and no log flush.
            if (!_file.Exists(jobInfo.InfFile))
                return;

            //Copy the profile. With profile actions, settings may be changed, so we need to work with a copy
            var newProfile = profile.Copy();

            var jobId = GetJobId(jobInfo);
            var job = _serverJobBuilder.CreateJob(jobInfo, newProfile);
            try
            {
                // Taken before the workflow, which can lower the page count: 10 pages before and 4
                // after pass 6 to the split job.
                var totalPagesBeforeWorkflow = job.JobInfo.TotalPages;
                var workflowResult = _workflowFactory.CreateWorkflow().RunWorkflow(job);

                //Output JobInfo
                var messageWithJobInfo = BuildJobInfoString(jobInfo, job);

                if (workflowResult.State == WorkflowResultState.Success)
                {
                    _logger.Info("Successfully completed print job {0}: \n{1}", jobId, messageWithJobInfo);

                    if (!string.IsNullOrEmpty(jobInfo.SplitDocument))
                    {
                        // The split job gets the split document path, the output template, that
                        // page difference and the original profile's Guid.
                        var splitJobInfo = _jobInfoDuplicator.CreateJobInfoForSplitDocument(jobInfo, jobInfo.SplitDocument, job.OutputFileTemplate,
                            totalPagesBeforeWorkflow-job.JobInfo.TotalPages, profile.Guid);

                        _logger.Debug("Split document found in JobInfo: " + splitJobInfo.InfFile);
                        // The split job carries the untouched profile, because the workflow may
                        // have changed the copy.
                        SplitJobCreated?.Invoke(this, new SplitJobEventArgs(splitJobInfo, profile));
                    }
                }
                else
                {
                    _logger.Warn("Print job {0} was not successful:\n{1}", jobId, jobInfo.InfFile);
                    // Cleanup runs only after a failed result or an exception; a successful job's
                    // files are not removed here.
                    _jobCleanUp.DoCleanUp(job.JobTempFolder, job.JobInfo.SourceFiles, job.JobInfo.InfFile);
                }
            }
            catch (Exception ex)
            {
                _logger.Error("An error occured during print job {0}: {1} \n{2}", jobId, ex, BuildJobInfoString(jobInfo, job));
                // The exception is logged and reported but not rethrown, so the thread still
                // reaches the log flush below.
                _errorHandlingHelper.BuildAndSaveReport(ex);
                _jobCleanUp.DoCleanUp(job.JobTempFolder, job.JobInfo.SourceFiles, job.JobInfo.InfFile);
            }

            _logCollector.WriteAndClearLogs(Thread.CurrentThread);
        }

        private int GetJobId(JobInfo jobInfo)
        {
            int id = 0;
            try
            {
                // Falls back to 0 when the first source file's counter cannot be read, e.g. for an
                // empty or null source list.
                id = jobInfo.SourceFiles.First().JobCounter;
            }
            catch (Exception)
            {
            }

            return id;
        }

        /// <summary>
        /// Builds the log summary from the first source file. Without a job it stops before the
        /// output lines, and only the first output file is reported.
        /// </summary>
        private string BuildJobInfoString(JobInfo jobInfo, taldario.PDFCreator.Conversion.Jobs.Jobs.Job job)
        {
            var sb = new StringBuilder();
            var sourceFileInfo = jobInfo.SourceFiles[0];
            sb.AppendLine("InfFile: " + jobInfo.InfFile);
            sb.AppendLine("DocumentTitle: " + sourceFileInfo.DocumentTitle);
            sb.AppendLine("UserName: " + sourceFileInfo.Author);
            sb.AppendLine("WinStation: " + sourceFileInfo.WinStation);
            sb.AppendLine("ClientComputer: " + sourceFileInfo.ClientComputer);
            sb.AppendLine("PrinterName: " + sourceFileInfo.PrinterName);

            if (job == null)
                return sb.ToString();

            var outputFile = job.OutputFiles.FirstOrDefault();
            sb.AppendLine("OutputFile: " + outputFile);
            sb.AppendLine($"OutputFile exists: {_file.Exists(outputFile)}");

            return sb.ToString();
        }
    }
}
