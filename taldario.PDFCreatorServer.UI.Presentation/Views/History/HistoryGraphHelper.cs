/*
 * Converts grouped job counts from the repository into two gap-free chart series. The date range
 * is widened to whole days and capped at now. The repository picks a time resolution from the
 * range and the point count, and time steps without a group get zero points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LiveCharts;
using LiveCharts.Defaults;
using taldario.PDFCreatorServer.Service.ServiceCore.JobHistory;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.History
{
    public class HistoryGraphHelper : IHistoryGraphHelper
    {
        private readonly IJobHistoryRepository _jobHistoryRepository;

        public HistoryGraphHelper(IJobHistoryRepository jobHistoryRepository)
        {
            _jobHistoryRepository = jobHistoryRepository;
        }

        /// <summary>
        ///     Returns chart values from date to date. The more the dates span, the higher the time resolution becomes.
        /// </summary>
        /// <param name="numberOfPoints">the points in between given dates</param>
        public HistoryChartValues GetChartValues(DateTime fromDate, DateTime toDate, int numberOfPoints)
        {
            var values = new HistoryChartValues();

            // The range runs from midnight of the first day to the last millisecond of the last
            // day, so a last day given as 14:00 ends at 23:59:59.999 that same day.
            fromDate = fromDate.Date;
            toDate = toDate.Date.AddDays(1).AddMilliseconds(-1);

            // A range that ends in the future stops at now, so no empty steps are drawn past the
            // present.
            if (toDate > DateTime.Now)
                toDate = DateTime.Now;

            var groupedJobs = _jobHistoryRepository.GetHistoryJobsGroupedByTime(fromDate, toDate, numberOfPoints);

            var timeResolution = groupedJobs.TimeResolution;

            var jobsGroupedByDate = groupedJobs.HistoricNumberOfConversionPerDateTimeList;

            // With no groups, both series stay empty rather than filled with zeros.
            if (jobsGroupedByDate == null)
                return values;

            var successfulPoints = new List<DateTimePoint>();
            var failedPoints = new List<DateTimePoint>();

            var currentDate = fromDate;
            double emptyValue = 0;

            foreach (var historicNumberOfConversionPerDateTime in jobsGroupedByDate)
            {
                // The cursor steps by the resolution from the range start, and each group's counts
                // go at the cursor's position. For example, one-hour steps from 00:00 with a first
                // group at 03:00 give zeros at 00:00, 01:00 and 02:00, then the counts at 03:00,
                // and the cursor moves on to 04:00.
                while (currentDate < historicNumberOfConversionPerDateTime.Date)
                {
                    successfulPoints.Add(new DateTimePoint(currentDate, emptyValue));
                    failedPoints.Add(new DateTimePoint(currentDate, emptyValue));

                    currentDate = currentDate.Add(timeResolution);
                }

                successfulPoints.Add(new DateTimePoint(currentDate, historicNumberOfConversionPerDateTime.Successful));
                failedPoints.Add(new DateTimePoint(currentDate, historicNumberOfConversionPerDateTime.Errors));

                currentDate = currentDate.Add(timeResolution);
            }

            // Steps after the last group, up to the range end, also get zeros.
            while (currentDate < toDate)
            {
                successfulPoints.Add(new DateTimePoint(currentDate, emptyValue));
                failedPoints.Add(new DateTimePoint(currentDate, emptyValue));

                currentDate = currentDate.Add(timeResolution);
            }

            values.Successful.AddRange(successfulPoints.OrderBy(e => e.DateTime));
            values.Failed.AddRange(failedPoints.OrderBy(e => e.DateTime));

            return values;
        }

        private static DateTime Truncate(DateTime dateTime, TimeSpan timeSpan)
        {
            if (timeSpan == TimeSpan.Zero) return dateTime;
            if (dateTime == DateTime.MinValue || dateTime == DateTime.MaxValue) return dateTime;
            return dateTime.AddTicks(-(dateTime.Ticks % timeSpan.Ticks));
        }
    }
}
