/*
 * Describes one worker-thread row of the running-threads view as a value that is not altered after
 * construction: Start and Finished each return a new instance and leave this one unchanged.
 * FinishedTime is the sort key for choosing the next free row. It is long.MinValue for a row never
 * used, long.MaxValue while running, and the finish moment as UTC file time once done.
 * StatusString is fixed in the constructor from Status.
 */
using taldario.PDFCreator.Core.Services.Translation;
using taldario.PDFCreatorServer.UI.Presentation.Views.Queues;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.RunningThreads
{
    public class ThreadOverviewInfo
    {
        public string StatusString { get; private set; } 
        public ThreadStatus Status { get; }
        public int Id { get; private set; }
        public string Author { get; private set; }
        public string Format { get; private set; }
        public string Title { get; private set; }
        public string ComputerName { get; private set; }
        public string StartedDate { get; private set; }
        public string PageCount { get; private set; }
        public string QueueName { get; private set; }
        public long FinishedTime { get; private set; }

        public ThreadOverviewInfo(int id, ThreadStatus status = ThreadStatus.NotStarted, string queueName = "", string author = "", string format = "", string title = "", string computerName = "", string startedDate = "", string pageCount = "" )
        {
            Status = status;
            StatusString = GetStatusText(status);
            Author = author;
            Id = id;
            QueueName = queueName;
            Format = format;
            Title = title;
            ComputerName = computerName;
            StartedDate = startedDate;
            PageCount = pageCount;
            FinishedTime = long.MinValue;
        }

        public ThreadOverviewInfo Start(int id, string queueName, string author = "", string format = "", string title = "", string computerName = "", string startedDate = "", string pageCount = "")
        {
            // Id, queue and job details come only from the arguments; nothing is carried over from
            // the current row.
            return (new ThreadOverviewInfo(id, ThreadStatus.Running, queueName, author, format, title, computerName, startedDate, pageCount) { FinishedTime = long.MaxValue });
        }

        public ThreadOverviewInfo Finished(int pageCount)
        {
            // Copies this row's job details and replaces the page count, e.g. Finished(12) gives
            // PageCount "12"; the stamp grows with time, so earlier finishes sort first.
            return (new ThreadOverviewInfo(Id, ThreadStatus.Waiting, QueueName, Author, Format, Title, ComputerName, StartedDate, pageCount.ToString()) { FinishedTime = System.DateTime.Now.ToFileTimeUtc() });
        }
        
        private string GetStatusText(ThreadStatus status)
        {
            // These are fixed English strings, not translated; any other status value yields an
            // empty string.
            switch (status)
            {
                case ThreadStatus.Waiting:
                    return "awaiting next print";
                case ThreadStatus.Running:
                    return "running print";
                case ThreadStatus.NotStarted:
                    return "awaiting first print";
                default:
                    return "";
            }
        }
    }
}
