/*
 * Declares the asynchronous layer over job history: it searches stored entries, saves a job with
 * its elapsed time and workflow result, clears the history and starts a cleanup timer.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using taldario.PDFCreator.Conversion.Jobs.Jobs;
using taldario.PDFCreator.Core.Workflow;

namespace taldario.PDFCreatorServer.Service.ServiceCore.JobHistory
{
    public interface IServerJobHistoryDataMapper
    {
        Task<(List<JobHistoryJob> jobHistoryList, int totalCount)> SearchAsync(string columnName, string searchValue, int skip, int limit, DateTime? fromDate, DateTime? toDate);

        Task SaveAsync(Job job, TimeSpan elapsedTime, WorkflowResultState resultState);

        Task ClearAsync();

        void LaunchCleanUpTimer();
    }
}
