/*
 * Keeps the running-jobs tracker in step with job events: a started job is added, and a completed
 * or failed job is removed. The tracker's JSON therefore lists only jobs that are still in
 * progress. Duration, thread name and failure reason are ignored.
 */
using System;
using taldario.PDFCreator.Conversion.Jobs.Jobs;
using taldario.PDFCreator.Core.Services.JobEvents;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Helper
{
    public class RunningJobsJobEventsHandler : IJobEventsHandler
    {
        private readonly IRunningJobsTracker _runningJobsTracker;

        public RunningJobsJobEventsHandler(IRunningJobsTracker runningJobsTracker)
        {
            _runningJobsTracker = runningJobsTracker;
        }

        public void HandleJobStarted(Job job, string currentThreadName)
        {
            _runningJobsTracker.AddJob(job);
        }

        public void HandleJobCompleted(Job job, TimeSpan duration)
        {
            _runningJobsTracker.RemoveJob(job);
        }

        public void HandleJobFailed(Job job, TimeSpan duration, FailureReason reason)
        {
            _runningJobsTracker.RemoveJob(job);
        }
    }
}
