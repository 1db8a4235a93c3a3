using taldario.PDFCreator.Conversion.Jobs.JobInfo;

namespace taldario.PDFCreatorServer.Service.ServiceCore.JobProcessing
{
    /// <summary>
    /// Queue of print jobs waiting to be processed. Which job a dequeue returns is defined by the
    /// implementation.
    /// </summary>
    public interface IPrintJobQueue
    {
        /// <summary>
        /// Add a new job to this queue for later processing
        /// </summary>
        void Enqueue(JobInfo jobInfo);

        /// <summary>
        /// Remove a job from the queue and return it.
        /// If no job is queued the job is null and the method return false.
        /// </summary>
        bool TryDequeue(out JobInfo jobInfo);

        /// <summary>
        /// Returns true if the job is contained in the queue
        /// </summary>
        bool Contains(JobInfo jobInfo);
    }
}
