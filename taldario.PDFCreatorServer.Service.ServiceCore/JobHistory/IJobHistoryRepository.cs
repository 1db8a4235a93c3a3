/*
 * Declares storage for job history: paged, filtered search that returns one page plus the total
 * match count, saving single entries, clearing everything, pruning entries older than an age, and
 * grouping jobs into time intervals over a given number of points.
 */
using System;
using System.Collections.Generic;

namespace taldario.PDFCreatorServer.Service.ServiceCore.JobHistory
{
    public interface IJobHistoryRepository
    {
        (List<JobHistoryJob> jobHistoryList, int totalCount) Search(string columnName, string searchValue, int skip, int limit, DateTime? fromDate, DateTime? toDate);

        void Save(JobHistoryJob historyJob);

        void ClearHistory();

        void RemoveOldEntries(TimeSpan maxAge);

        HistoryJobsGroupedByTimeInterval GetHistoryJobsGroupedByTime(DateTime fromDate, DateTime toDate,
            int numberOfPoints);
    }
}
