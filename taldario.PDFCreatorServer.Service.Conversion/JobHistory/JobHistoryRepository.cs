using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreator.Conversion.Settings.Enums;
using taldario.PDFCreator.Core.Workflow;
using taldario.PDFCreatorServer.Service.ServiceCore.Helper;

namespace taldario.PDFCreatorServer.Service.ServiceCore.JobHistory
{
    /// <summary>
    /// The job history in the SQLite file of the path provider, one row of MonitoringTable a job.
    /// </summary>
    public class JobHistoryRepository : IJobHistoryRepository
    {
        /// <summary>
        /// IF NOT EXISTS lets the constructor run this on every start without losing rows. Date is
        /// stored as TEXT, so every date filter below runs in memory after the rows are loaded.
        /// </summary>
        private const string Schema = "CREATE TABLE IF NOT EXISTS MonitoringTable (id INTEGER PRIMARY KEY AUTOINCREMENT, FileName TEXT, Directory TEXT, " +
                                      "Author TEXT, Keywords TEXT, PrintJobAuthor TEXT, PrintJobName TEXT, ComputerName TEXT, Subject TEXT, Title TEXT, " +
                                      "ElapsedTime INTEGER, Format TEXT, Pages INTEGER, SizeInByte INTEGER, Result TEXT, Date TEXT)";
        private readonly IDBPathProvider _pathProvider;

        static JobHistoryRepository()
        {
            // The schema below makes the table; EF creates no SQLite database.
            Database.SetInitializer<HistoryDbContext>(null);
        }

        public JobHistoryRepository(IDBPathProvider pathProvider)
        {
            _pathProvider = pathProvider;
            // The folder must exist before the context opens the database file in it;
            // CreateDirectory does nothing when the folder is already there.
            Directory.CreateDirectory(pathProvider.SqLiteDBFolder);
            // The repository is registered as a singleton, so the schema runs once per process.
            using (var context = new HistoryDbContext(pathProvider))
                context.Database.ExecuteSqlCommand(Schema);
        }

        public void Save(JobHistoryJob historyJob)
        {
            using (var context = new HistoryDbContext(_pathProvider))
            {
                context.MonitoringTable.Add(new MonitoringTable
                {
                    FileName = historyJob.FileName,
                    Directory = historyJob.Directory,
                    Author = historyJob.Metadata?.Author,
                    Keywords = historyJob.Metadata?.Keywords,
                    PrintJobAuthor = historyJob.Metadata?.PrintJobAuthor,
                    PrintJobName = historyJob.Metadata?.PrintJobName,
                    Subject = historyJob.Metadata?.Subject,
                    Title = historyJob.Metadata?.Title,
                    ComputerName = historyJob.ClientComputerName,
                    ElapsedTime = historyJob.ElapsedTime.Ticks,
                    Format = historyJob.Format.ToString(),
                    Pages = historyJob.NumberOfPages,
                    SizeInByte = historyJob.SizeInBytes,
                    Result = historyJob.Result,
                    Date = historyJob.CreationTime
                });
                context.SaveChanges();
            }
        }

        /// <summary>
        /// The newest first. The column is a column of the table, its name in any case; the value
        /// is found anywhere in it, ignoring case. An empty value finds every row.
        /// </summary>
        public (List<JobHistoryJob> jobHistoryList, int totalCount) Search(string columnName, string searchValue, int skip, int limit, DateTime? fromDate, DateTime? toDate)
        {
            // An unknown column name gives null. The value filter is then skipped, so every row in
            // the date range matches.
            var column = typeof(MonitoringTable).GetProperties().FirstOrDefault(p => string.Equals(p.Name, columnName, StringComparison.OrdinalIgnoreCase));
            using (var context = new HistoryDbContext(_pathProvider))
            {
                // All rows are loaded, then filtered, sorted and paged in memory. The count is of
                // every match before paging.
                var rows = context.MonitoringTable.AsNoTracking().ToList()
                    .Where(r => (fromDate == null || r.Date >= fromDate) && (toDate == null || r.Date <= toDate))
                    .Where(r => string.IsNullOrEmpty(searchValue) || column == null ||
                                (Convert.ToString(column.GetValue(r)) ?? "").IndexOf(searchValue, StringComparison.OrdinalIgnoreCase) >= 0)
                    .OrderByDescending(r => r.Date)
                    .ToList();
                // A negative skip counts as 0, and a limit of 0 or less returns no rows. E.g. skip
                // 20 and limit 10 give the matches 21 to 30, newest first.
                return (rows.Skip(Math.Max(skip, 0)).Take(limit).Select(ToHistoryJob).ToList(), rows.Count);
            }
        }

        public void ClearHistory()
        {
            using (var context = new HistoryDbContext(_pathProvider))
                context.Database.ExecuteSqlCommand("DELETE FROM MonitoringTable");
        }

        public void RemoveOldEntries(TimeSpan maxAge)
        {
            // Local time, the same clock the mapper uses when it writes Date.
            var limit = DateTime.Now - maxAge;
            using (var context = new HistoryDbContext(_pathProvider))
            {
                // Loaded with tracking, because RemoveRange can only delete tracked entities.
                var old = context.MonitoringTable.ToList().Where(r => r.Date < limit).ToList();
                context.MonitoringTable.RemoveRange(old);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// The time from fromDate to toDate in numberOfPoints equal intervals, each with its count of
        /// jobs, of successful ones and of errors.
        /// </summary>
        public HistoryJobsGroupedByTimeInterval GetHistoryJobsGroupedByTime(DateTime fromDate, DateTime toDate, int numberOfPoints)
        {
            // The span is divided into equal intervals of at least one tick, and numberOfPoints
            // below 1 counts as 1. E.g. 24 h over 24 points gives 1 h each.
            var resolution = TimeSpan.FromTicks(Math.Max(1, (toDate - fromDate).Ticks / Math.Max(1, numberOfPoints)));
            List<MonitoringTable> rows;
            using (var context = new HistoryDbContext(_pathProvider))
                rows = context.MonitoringTable.AsNoTracking().ToList().Where(r => r.Date >= fromDate && r.Date <= toDate).ToList();
            // Point i starts at fromDate + i × resolution.
            var points = Enumerable.Range(0, Math.Max(1, numberOfPoints)).Select(i => new HistoricNumberOfConversionPerDateTime { Date = fromDate + TimeSpan.FromTicks(resolution.Ticks * i) }).ToList();
            foreach (var row in rows)
            {
                // Integer division picks the interval. Rows at or past the last start, toDate
                // itself included, fall into the last point. E.g. with 1 h intervals, a job 2 h 30
                // min after fromDate counts in point 2.
                var point = points[(int)Math.Min(points.Count - 1, (row.Date - fromDate).Ticks / resolution.Ticks)];
                point.Total++;
                // Results other than Success and Error are counted only in Total.
                if (row.Result == WorkflowResultState.Success.ToString())
                    point.Successful++;
                else if (row.Result == WorkflowResultState.Error.ToString())
                    point.Errors++;
            }
            return new HistoryJobsGroupedByTimeInterval(points, resolution);
        }

        private static JobHistoryJob ToHistoryJob(MonitoringTable row)
        {
            // An unparsable Result or Format gives the enum's default value.
            Enum.TryParse(row.Result, out WorkflowResultState result);
            Enum.TryParse(row.Format, out OutputFormat format);
            var metadata = new Metadata
            {
                Author = row.Author, Keywords = row.Keywords, PrintJobAuthor = row.PrintJobAuthor, PrintJobName = row.PrintJobName, Subject = row.Subject, Title = row.Title
            };
            return new JobHistoryJob(row.id, row.FileName, row.Directory, row.SizeInByte, format, row.Date, metadata, row.ComputerName, row.Pages, TimeSpan.FromTicks(row.ElapsedTime), result);
        }
    }
}
