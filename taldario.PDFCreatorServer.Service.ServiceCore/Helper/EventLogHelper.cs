/*
 * Reports whether a named Windows event log holds an error entry generated within the given time
 * span before now.
 */
using System;
using System.Diagnostics;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Helper
{
    public class EventLogHelper : IEventLogHelper
    {
        public bool HasErrors(string logName, TimeSpan timeSpan)
        {
            var minDate = DateTime.Now - timeSpan;
            using var log = new EventLog(logName);
            for (var i = log.Entries.Count-1; i >= 0; i--)
            {
                // The scan runs from the last index backwards, so it expects later indexes to hold
                // newer entries. The first entry older than the cutoff ends the scan with false,
                // and an empty log also returns false.
                if (log.Entries[i].TimeGenerated < minDate)
                    return false;

                if (log.Entries[i].EntryType == EventLogEntryType.Error)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
