using System;
using System.Threading;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreatorServer.Service.ServiceCore.Wrapper;

namespace taldario.PDFCreatorServer.Service.ServiceCore.JobProcessing
{
    /// <summary>
    /// Runs each job on its own worker thread and signals when work is finished.
    /// </summary>
    public interface IWorkerManager
    {
        /// <summary>
        /// Event handler will be called for each split job being created during preparing a job.
        /// </summary>
        event EventHandler<SplitJobEventArgs> SplitJobCreated;

        /// <summary>
        /// Set when a worker becomes available.
        /// </summary>
        AutoResetEventWrapper WorkerResetEvent { get; set; }

        /// <summary>
        /// Returns the idle <see cref="ManualResetEventSlim"/>
        /// </summary>
        ManualResetEventSlim Idle { get; }

        /// <summary>
        /// Blocks until a new worker is available.
        /// </summary>
        void WaitForAvailableWorker();

        /// <summary>
        /// Triggers the start of a new worker thread result in a worker only processing the jobInfo that was passed to it.
        /// </summary>
        void MakeWorkerDoWork(JobInfo jobInfo, ConversionProfile profile);
    }
}
