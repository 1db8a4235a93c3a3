using System;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;

namespace taldario.PDFCreatorServer.Service.ServiceCore.JobProcessing
{
    /// <summary>
    /// Routes incoming jobs to queues and controls whether workers may take new jobs from them.
    /// </summary>
    public interface IPrintQueueManager
    {
        /// <summary>
        /// Call before jobs are added or polling is started.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Adds a job to the correct queue
        /// </summary>
        void AddJobInfoToCorrectQueue(JobInfo jobInfo);

        /// <summary>
        /// Switches all print jobs from waiting to queued, thus causing workers to begin processing jobs
        /// </summary>
        void StartPollingQueues();

        /// <summary>
        /// Stops worker from beginning a new print job
        /// </summary>
        /// <param name="waitUntilDone">If true, wait until all ongoing queue checkups are done</param>
        /// <param name="timeout">Time to wait for all ongoing queue checkups to finish. If time is elapsed, no exception is thrown!</param>
        void StopPollingQueues(bool waitUntilDone, TimeSpan timeout);
    }
}
