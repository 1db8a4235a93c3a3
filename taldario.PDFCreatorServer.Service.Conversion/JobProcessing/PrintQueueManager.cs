using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NLog;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;

namespace taldario.PDFCreatorServer.Service.ServiceCore.JobProcessing
{
    /// <summary>
    /// One queue per queue of the settings. A job goes to the queue that the printer mapping of its
    /// first source file names; a poll thread hands the queued jobs, one queue after the other, to
    /// the workers.
    /// </summary>
    public class PrintQueueManager : IPrintQueueManager
    {
        private readonly IServerSettingsProvider _serverSettingsProvider;
        private readonly IWorkerManagerFactory _workerManagerFactory;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Wakes the poll thread as soon as a job is enqueued, instead of after its one-second
        /// wait.
        /// </summary>
        private readonly AutoResetEvent _jobAdded = new AutoResetEvent(false);
        private readonly object _queuesLock = new object();
        private List<PrintJobQueue> _queues = new List<PrintJobQueue>();
        private IWorkerManager _workerManager;
        private Thread _pollThread;
        private volatile bool _polling;

        public PrintQueueManager(IServerSettingsProvider serverSettingsProvider, IWorkerManagerFactory workerManagerFactory)
        {
            _serverSettingsProvider = serverSettingsProvider;
            _workerManagerFactory = workerManagerFactory;
        }

        public void Initialize()
        {
            UpdateQueues();
            _workerManager = _workerManagerFactory.BuildWorkerManager(_serverSettingsProvider.Settings.ServerAppSettings.NumberOfThreads);
            // A split job goes to the queue of its own profile, or to the first queue when that
            // profile has no queue.
            _workerManager.SplitJobCreated += (sender, args) => Enqueue(QueueById(args.Profile.Guid) ?? FirstQueue(), args.JobInfo);
            _serverSettingsProvider.SettingsChanged += (sender, args) => UpdateQueues();
        }

        /// <summary>
        /// Queues of the settings keep their waiting jobs; a removed queue hands its jobs to the first queue.
        /// </summary>
        private void UpdateQueues()
        {
            lock (_queuesLock)
            {
                var queues = new List<PrintJobQueue>();
                foreach (var profile in _serverSettingsProvider.Settings.Queues)
                {
                    // A queue is matched by Id across settings changes, so its waiting jobs stay.
                    // Only its profile is replaced.
                    var queue = _queues.FirstOrDefault(q => q.Id == profile.Guid) ?? new PrintJobQueue(profile);
                    queue.ConversionProfile = profile;
                    queues.Add(queue);
                }
                // The new list is put in place before the orphans are drained, so their jobs go
                // only to current queues. QueueById and FirstQueue take the lock again, which
                // Monitor allows on the same thread.
                var orphans = _queues.Where(q => !queues.Contains(q)).ToList();
                _queues = queues;
                foreach (var orphan in orphans)
                    while (orphan.TryDequeue(out var jobInfo))
                        AddJobInfoToCorrectQueue(jobInfo);
            }
        }

        public void AddJobInfoToCorrectQueue(JobInfo jobInfo)
        {
            var printerName = jobInfo.SourceFiles.FirstOrDefault()?.PrinterName;
            // Printer names match ignoring case.
            var mapping = _serverSettingsProvider.Settings.ApplicationSettings.PrinterMappings.FirstOrDefault(m => string.Equals(m.PrinterName, printerName, StringComparison.OrdinalIgnoreCase));
            var queue = mapping == null ? null : QueueById(mapping.ProfileGuid);
            if (queue == null)
            {
                _logger.Warn("No queue is mapped to the printer {0}; the job {1} goes to the first queue.", printerName, jobInfo.InfFile);
                queue = FirstQueue();
            }
            Enqueue(queue, jobInfo);
        }

        private void Enqueue(PrintJobQueue queue, JobInfo jobInfo)
        {
            if (queue == null)
            {
                _logger.Error("There is no queue for the job {0}.", jobInfo.InfFile);
                return;
            }
            // A job already waiting in the queue is not added a second time.
            if (queue.Contains(jobInfo))
                return;
            queue.Enqueue(jobInfo);
            _logger.Debug("Job {0} queued in {1}", jobInfo.InfFile, queue.Name);
            _jobAdded.Set();
        }

        private PrintJobQueue QueueById(string guid)
        {
            lock (_queuesLock)
                return _queues.FirstOrDefault(q => q.Id == guid);
        }

        private PrintJobQueue FirstQueue()
        {
            lock (_queuesLock)
                return _queues.FirstOrDefault();
        }

        public void StartPollingQueues()
        {
            _polling = true;
            _pollThread = new Thread(PollQueues) { Name = "QueuePolling", IsBackground = true };
            _pollThread.Start();
        }

        private void PollQueues()
        {
            while (_polling)
            {
                var jobFound = false;
                List<PrintJobQueue> queues;
                // The loop works on a copy, so a settings change during a pass leaves the pass
                // unchanged.
                lock (_queuesLock)
                    queues = _queues.ToList();
                foreach (var queue in queues)
                {
                    if (!_polling)
                        return;
                    // Each pass takes at most one job per queue, and only once a worker is free,
                    // so the queues take turns.
                    _workerManager.WaitForAvailableWorker();
                    // _polling is checked again because the stop can end the wait for a worker.
                    if (!_polling || !queue.TryDequeue(out var jobInfo))
                        continue;
                    jobFound = true;
                    _workerManager.MakeWorkerDoWork(jobInfo, queue.ConversionProfile);
                }
                if (!jobFound)
                    _jobAdded.WaitOne(TimeSpan.FromSeconds(1));
            }
        }

        public void StopPollingQueues(bool waitUntilDone, TimeSpan timeout)
        {
            _polling = false;
            // Wakes the poll thread from its wait so it sees _polling is false.
            _jobAdded.Set();
            if (_pollThread == null)
                return;
            _workerManager.WorkerResetEvent.Set();
            if (!waitUntilDone)
                return;
            // One deadline covers both waits: if the join takes 10 s of a 30 s timeout, the idle
            // wait gets the remaining 20 s. A timeout already used up makes the idle wait return
            // at once.
            var deadline = DateTime.Now + timeout;
            _pollThread.Join(timeout);
            var rest = deadline - DateTime.Now;
            _workerManager.Idle.Wait(rest > TimeSpan.Zero ? rest : TimeSpan.Zero);
        }
    }
}
