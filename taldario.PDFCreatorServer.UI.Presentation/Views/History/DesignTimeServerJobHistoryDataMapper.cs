/*
 * Implements the job history data mapper with no storage behind it. Saving, clearing and the
 * cleanup timer do nothing, and every search completes at once with an empty list and a total
 * count of zero.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using taldario.PDFCreator.Conversion.Jobs.Jobs;
using taldario.PDFCreator.Core.Workflow;
using taldario.PDFCreatorServer.Service.ServiceCore.JobHistory;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.History
{
    public class DesignTimeServerJobHistoryDataMapper : IServerJobHistoryDataMapper
    {
        public Task SaveAsync(Job job, TimeSpan elapsedTime, WorkflowResultState resultState)
        {
            return Task.CompletedTask;
        }

        public Task ClearAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The column filter, search value, paging and date arguments are all ignored.
        /// </summary>
        public Task<(List<JobHistoryJob> jobHistoryList, int totalCount)> SearchAsync(string columnName, string searchValue, int skip, int limit, DateTime? from, DateTime? to)
        {
            return Task.FromResult((new List<JobHistoryJob>(), 0));
        }

        public void LaunchCleanUpTimer()
        {
        }
    }
}
