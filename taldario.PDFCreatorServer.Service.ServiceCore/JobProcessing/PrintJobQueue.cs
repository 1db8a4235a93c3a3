/*
 * Holds the pending jobs for one conversion profile in a thread-safe first-in-first-out queue.
 * Name and Id are read from the profile on each access, so assigning ConversionProfile renames the
 * queue.
 */
using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreator.Conversion.Settings;
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace taldario.PDFCreatorServer.Service.ServiceCore.JobProcessing
{
    public class PrintJobQueue : IPrintJobQueue
    {
        private readonly ConcurrentQueue<JobInfo> _printJobInfos;

        public PrintJobQueue(ConversionProfile profile)
        {
            ConversionProfile = profile;
            _printJobInfos = new ConcurrentQueue<JobInfo>();
        }

        public string Name => ConversionProfile.Name;
        public string Id => ConversionProfile.Guid;

        public ConversionProfile ConversionProfile { get; set; }

        public void Enqueue(JobInfo jobInfo)
        {
            _printJobInfos.Enqueue(jobInfo);
        }

        public bool TryDequeue(out JobInfo jobInfo)
        {
            return _printJobInfos.TryDequeue(out jobInfo);
        }

        public bool Contains(JobInfo jobInfo)
        {
            // Scans a snapshot of the queue for an entry with the same INF file path, ignoring
            // case, so C:\Spool\A.inf matches c:\spool\a.INF.
            return _printJobInfos.Any(x => string.Equals(x.InfFile, jobInfo.InfFile, StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
