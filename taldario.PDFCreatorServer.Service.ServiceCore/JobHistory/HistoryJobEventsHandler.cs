/*
 * Records jobs that have finished in the job history through the injected data mapper. A completed
 * job is saved with the Success state, and a failed job with Cancel or Error depending on the
 * failure reason. A job that has only started records nothing.
 */
using taldario.PDFCreator.Conversion.Jobs.Jobs;
using taldario.PDFCreator.Core.Services.JobEvents;
using System;

namespace taldario.PDFCreatorServer.Service.ServiceCore.JobHistory
{
    public class HistoryJobEventsHandler : IJobEventsHandler
    {
        private readonly IServerJobHistoryDataMapper _serverJobHistoryDataMapper;

        public HistoryJobEventsHandler(IServerJobHistoryDataMapper serverJobHistoryDataMapper)
        {
            _serverJobHistoryDataMapper = serverJobHistoryDataMapper;
        }

        public void HandleJobStarted(Job job, string currentThreadName)
        {
        }

        public void HandleJobCompleted(Job job, TimeSpan duration)
        {
            _serverJobHistoryDataMapper.SaveAsync(job, duration, PDFCreator.Core.Workflow.WorkflowResultState.Success);
        }

        public void HandleJobFailed(Job job, TimeSpan duration, FailureReason reason)
        {
            // Only FailureReason.Cancel maps to the Cancel state. Every other reason is saved as
            // Error.
            var resultState = (reason == FailureReason.Cancel) ? PDFCreator.Core.Workflow.WorkflowResultState.Cancel : PDFCreator.Core.Workflow.WorkflowResultState.Error;
            _serverJobHistoryDataMapper.SaveAsync(job, duration, resultState);
        }
    }
}
