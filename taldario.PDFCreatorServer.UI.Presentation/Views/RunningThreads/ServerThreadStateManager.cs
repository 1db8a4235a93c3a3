/*
 * Keeps one display row per configured worker thread and rewrites those rows as the server service
 * reports jobs starting, finishing, failing, stopping or reconnecting. Rows are ThreadOverviewInfo
 * values swapped in at the same list position, and a starting job takes the row with the lowest
 * FinishedTime, so unused rows go first, then the longest-idle ones. A settings change rebuilds
 * the list only when the thread count differs, and in either case releases OnServiceConnected,
 * which waits for a thread list before replaying the jobs the service reports on connect. Each
 * change ends with OnChanged so the bound view can re-read ThreadDataCollectionView.
 */
using taldario.PDFCreatorServer.Service.ServiceCore.EventHandling;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Prism.Events;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.UI.Presentation.Events;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.RunningThreads
{
    /// <summary>
    /// Maps server job events onto a fixed number of thread rows, one per configured worker thread,
    /// and raises OnChanged after each update; a finished or failed job also asks for a history
    /// refresh.
    /// </summary>
    public class ServerThreadStateManager : IServerThreadStateManager
    {
        /// <summary>
        /// Starts unsignaled; OnServiceConnected blocks on it until settings have set the thread
        /// list, or there is no settings provider.
        /// </summary>
        private readonly ManualResetEvent _threadsSetBySettings = new ManualResetEvent(false);
        private readonly IServerSettingsProvider _settingsProvider;
        private readonly IEventAggregator _eventAggregator;
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Becomes true the first time a list with at least one row is built and is never reset;
        /// while it is false, OnServiceConnected waits on _threadsSetBySettings.
        /// </summary>
        private bool _threadDataSetup;
        public System.EventHandler OnChanged { get; set; }
        public List<ThreadOverviewInfo> ThreadDataCollectionView { get; set; }

        public ServerThreadStateManager(IServiceClientEvents serverEvents, IServerSettingsProvider settingsProvider, IEventAggregator eventAggregator, IDispatcher dispatcher)
        {
            _settingsProvider = settingsProvider;
            _eventAggregator = eventAggregator;
            _dispatcher = dispatcher;
            // Must come after the field assignments because CreateThreadList reads
            // _settingsProvider; a null provider or null settings gives an empty list.
            ThreadDataCollectionView = CreateThreadList();
            OnChanged?.Invoke(this, System.EventArgs.Empty);

            // Subscribing to settings before server events means that, with a null provider,
            // _threadsSetBySettings is already released before any ServiceConnected event can
            // reach this object.
            SetupSettingsProvider(settingsProvider);
            SetupServerEvents(serverEvents);
        }
        
        private void SetupServerEvents(IServiceClientEvents serverEvents)
        {
            // Without a client events source the rows only change when settings rebuild them.
            if (serverEvents == null) return;
            serverEvents.JobStarted += OnNewJobStarted;
            serverEvents.JobFailed += OnJobFinished;
            serverEvents.JobFinished += OnJobFinished;
            serverEvents.ServiceStopped += OnServiceStopped;
            serverEvents.ServiceConnected += OnServiceConnected;
        }
       
        private void SetupSettingsProvider(IServerSettingsProvider settingsProvider)
        {
            if (settingsProvider == null)
            {
                _threadsSetBySettings.Set();
                return;
            }
            settingsProvider.SettingsChanged += ResetList;
        }
        
        private void ResetList(object sender, System.EventArgs e)
        {
            // An unchanged count keeps the current rows, including running jobs; only a different
            // count rebuilds, e.g. going from 4 to 6 threads gives six fresh NotStarted rows.
            if (ThreadDataCollectionView.Count == _settingsProvider.Settings.ServerAppSettings.NumberOfThreads)
            {
                // Releases any OnServiceConnected call waiting for the thread list, also when the
                // thread count is zero.
                _threadsSetBySettings.Set();
                return;
            }
            ThreadDataCollectionView = CreateThreadList();
            OnChanged?.Invoke(this, System.EventArgs.Empty);
            _threadsSetBySettings.Set();
        }
        
        private void OnServiceConnected(object sender, InformJobArgs e)
        {
            if (!_threadDataSetup)
            {
                // Blocks the calling thread, with no timeout, until settings set the thread list.
                _threadsSetBySettings.WaitOne();
            }
            // ToArray takes a snapshot of the reported jobs; each one claims a row in turn, so
            // with 3 running jobs and 2 rows the third overwrites the row the first one took.
            foreach (var job in e.Jobs.ToArray())
            {
                var tmpList = ThreadDataCollectionView.ToList();
                // With zero rows every job is skipped and only OnChanged is raised.
                if (tmpList.Count <= 0) continue;

                // NotStarted rows sort first (long.MinValue), then Waiting rows by finish time
                // with the oldest first, and Running rows last (long.MaxValue); OrderBy is stable,
                // so ties go to the earliest row in the list.
                var firstFreeThread = tmpList.OrderBy(info => info.FinishedTime).First();

                var info = job.JobInfo;
                var startedThread = firstFreeThread.Start(
                    info.SourceFiles[0].JobId,
                    job.Profile.Name,
                    info.Metadata.PrintJobAuthor,
                    job.Profile.OutputFormat.ToString(),
                    info.Metadata.PrintJobName,
                    info.SourceFiles[0].ClientComputer,
                    info.PrintDateTime.ToString(),
                    info.TotalPages.ToString());

                // A job already completed at connect time is shown straight away as Waiting, with
                // its finish time stamped as now.
                if (job.Completed)
                {
                    ReplaceJobThread(firstFreeThread, startedThread.Finished(info.TotalPages));
                    continue;
                }

                ReplaceJobThread(firstFreeThread, startedThread);
            }
            OnChanged?.Invoke(this, System.EventArgs.Empty);
        }
        
        private void OnJobFinished(object sender, InformJobArgs e)
        {
            // The history shown refreshes its bound lists on the window's thread.
            _dispatcher.BeginInvoke(() => _eventAggregator.GetEvent<RefreshHistoryRequestedEvent>().Publish());
            // The history refresh above is queued even when there are no rows to update.
            if (ThreadDataCollectionView.Count <= 0) return;
            // Only the first reported job is matched, and it is found by the job id of its first
            // source file.
            var job = e.Jobs.First();
            var jobId = job.JobInfo.SourceFiles[0].JobId;

            // Requiring Running skips NotStarted rows (id -1) and Waiting rows that still carry an
            // earlier job's id; if the list was rebuilt while the job ran, no row matches and
            // nothing changes.
            var jobThread = ThreadDataCollectionView.ToList()
                .FirstOrDefault(x => x.Id == jobId && x.Status == ThreadStatus.Running);
            if (jobThread == null) return;
            ReplaceJobThread(jobThread, jobThread.Finished(job.NumberOfPages));
            OnChanged?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Clears all rows back to NotStarted.
        /// </summary>
        private void OnServiceStopped(object sender, System.EventArgs e)
        {
            ThreadDataCollectionView = CreateThreadList();
            OnChanged?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Lookup is by reference: callers pass an element read from a ToList copy of this same
        /// list, so IndexOf finds it and the new row keeps the old position. A row that is not in
        /// the list gives -1, and RemoveAt then throws.
        /// </summary>
        private void ReplaceJobThread(ThreadOverviewInfo from, ThreadOverviewInfo to)
        {
            var index = ThreadDataCollectionView.IndexOf(from);
            ThreadDataCollectionView.RemoveAt(index);
            ThreadDataCollectionView.Insert(index, to);
        }

        private void OnNewJobStarted(object sender, InformJobArgs e)
        {
            // Sorting a copy leaves the displayed row order untouched.
            var list = ThreadDataCollectionView.ToList();
            if (list.Count <= 0) return;

            var firstFreeThread = list.OrderBy(info => info.FinishedTime).First();
            var job = e.Jobs.First();
            var jobInfo = job.JobInfo;
            var startedThread = firstFreeThread.Start(
                jobInfo.SourceFiles[0].JobId,
                job.Profile.Name,
                jobInfo.Metadata.PrintJobAuthor,
                job.Profile.OutputFormat.ToString(),
                jobInfo.Metadata.PrintJobName,
                jobInfo.SourceFiles[0].ClientComputer,
                jobInfo.PrintDateTime.ToString(System.Globalization.CultureInfo.InstalledUICulture),
                jobInfo.TotalPages.ToString()
                );
            ReplaceJobThread(firstFreeThread, startedThread);
            OnChanged?.Invoke(this, System.EventArgs.Empty);
        }

        private List<ThreadOverviewInfo> CreateThreadList()
        {
            var threadOverviewInfos = new List<ThreadOverviewInfo>();
            // Only the provider and its Settings are null-checked; ServerAppSettings is
            // dereferenced directly.
            var numberOfThreads = _settingsProvider?.Settings?.ServerAppSettings.NumberOfThreads ?? 0;
            if (numberOfThreads > 0)
            {
                _threadDataSetup = true;
            }

            for (var i = 0; i < numberOfThreads; i++)
            {
                // Each row starts as NotStarted with id -1 and FinishedTime long.MinValue, so
                // unused rows are picked before any row that has been used.
                threadOverviewInfos.Add(new ThreadOverviewInfo(-1, ThreadStatus.NotStarted));
            }
            return threadOverviewInfos;
        }
    }
}
