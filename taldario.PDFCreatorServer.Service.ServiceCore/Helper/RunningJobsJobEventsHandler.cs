using System;
using taldario.PDFCreator.Conversion.Jobs.Jobs;
using taldario.PDFCreator.Core.Services.JobEvents;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Helper
{
    /// <summary>
    /// Keeps the running-jobs tracker in step with job events: a job is added on start and removed
    /// on completion or failure.
    /// </summary>
    public class RunningJobsJobEventsHandler : IJobEventsHandler
    {
        private readonly IRunningJobsTracker _provider;

        public RunningJobsJobEventsHandler(IRunningJobsTracker provider)
        {
            _provider = provider;
        }

        public void HandleJobStarted(Job job, string currentThreadName)
        {
            _provider.AddJob(job);
        }

        public void HandleJobCompleted(Job job, TimeSpan duration)
        {
            _provider.RemoveJob(job);
        }

        /// <summary>
        /// Failed jobs leave the tracker exactly like completed ones; the reason is ignored here.
        /// </summary>
        public void HandleJobFailed(Job job, TimeSpan duration, FailureReason reason)
        {
            _provider.RemoveJob(job);
        }
    }
}
