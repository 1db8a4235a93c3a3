/*
 * Contract notified when a job starts, with the running thread's name, and when it completes or
 * fails, with the time taken.
 */
using System;
using taldario.PDFCreator.Conversion.Jobs.Jobs;

namespace taldario.PDFCreator.Core.Services.JobEvents
{
    public interface IJobEventsHandler
    {
        void HandleJobStarted(Job job, string currentThreadName);
        void HandleJobCompleted(Job job, TimeSpan duration);
        void HandleJobFailed(Job job, TimeSpan duration, FailureReason reason);
    }
}
