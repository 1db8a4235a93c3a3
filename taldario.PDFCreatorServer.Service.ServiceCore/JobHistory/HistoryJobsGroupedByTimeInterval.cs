/*
 * Holds a list of conversion counts per date, together with the time resolution the counts were
 * grouped by. The list reference is stored as given, so the caller and this object share one list.
 */
using System;
using System.Collections.Generic;

namespace taldario.PDFCreatorServer.Service.ServiceCore.JobHistory
{
    public class HistoryJobsGroupedByTimeInterval
    {
        public List<HistoricNumberOfConversionPerDateTime> HistoricNumberOfConversionPerDateTimeList { get; }
        /// <summary>
        /// Set once in the constructor and read-only afterward, like the list.
        /// </summary>
        public TimeSpan TimeResolution { get; }

        public HistoryJobsGroupedByTimeInterval(List<HistoricNumberOfConversionPerDateTime> historicNumberOfConversionPerDateTimeList, TimeSpan timeResolution)
        {
            TimeResolution = timeResolution;
            HistoricNumberOfConversionPerDateTimeList = historicNumberOfConversionPerDateTimeList;
        }
    }
}
