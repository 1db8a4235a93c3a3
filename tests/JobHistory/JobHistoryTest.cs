/*
 * Records finished and failed jobs through HistoryJobEventsHandler, which hands them to
 * ServerJobHistoryDataMapper and on to a JobHistoryRepository in a SQLite file in a test folder.
 * The tests then read the jobs back with Search, group them by time, clear them and remove them by
 * age. The handler's writes are polled for with WaitForRows before any assertion reads the
 * repository.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreator.Conversion.Jobs.Jobs;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Conversion.Settings.Enums;
using taldario.PDFCreator.Core.Services.JobEvents;
using taldario.PDFCreator.Core.Workflow;
using taldario.PDFCreatorServer.Service.ServiceCore.Helper;
using taldario.PDFCreatorServer.Service.ServiceCore.JobHistory;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.Service.Settings;
using Xunit;

namespace PDFCreatorServer.Tests.JobHistory
{
    public class JobHistoryTest
    {
        /// <summary>
        /// Gives each instance a new folder, so each test class instance writes to its own history
        /// database.
        /// </summary>
        private class TestDbPath : IDBPathProvider
        {
            public string SqLiteDBFolder { get; } = TestEnvironment.NewFolder();
            public string SqLiteDBPath => Path.Combine(SqLiteDBFolder, "history.sqlite");
        }

        private readonly JobHistoryRepository _repository = new JobHistoryRepository(new TestDbPath());
        private readonly HistoryJobEventsHandler _handler;

        public JobHistoryTest()
        {
            TestEnvironment.Init();
            var settingsProvider = new ServerSettingsProvider();
            settingsProvider.UpdateSettings(new ServerSettings());
            // The mapper reads its settings from a provider that was updated with fresh
            // ServerSettings.
            var mapper = new ServerJobHistoryDataMapper(_repository, new FileInfoProvider(), new TimerWrapper(), settingsProvider);
            _handler = new HistoryJobEventsHandler(mapper);
        }

        private static Job FinishedJob(string name)
        {
            var folder = TestEnvironment.NewFolder();
            var output = Path.Combine(folder, name + ".pdf");
            // The eight characters written give the SizeInBytes of 8 checked below, and TotalPages
            // of 2 becomes NumberOfPages.
            File.WriteAllText(output, "%PDF-1.4");
            var jobInfo = new JobInfo { SourceFiles = { new SourceFileInfo { JobId = 3, ClientComputer = "PC01" } }, TotalPages = 2 };
            return new Job(jobInfo, new ConversionProfile { OutputFormat = OutputFormat.Pdf }) { OutputFiles = { output } };
        }

        private void WaitForRows(int count)
        {
            // Polls every 50 ms for up to ten seconds. On time-out it returns without failing, and
            // the assertions after it report the shortfall; an empty search term with no date
            // bounds counts all rows.
            var deadline = DateTime.Now.AddSeconds(10);
            while (_repository.Search("FileName", "", 0, 100, null, null).totalCount < count && DateTime.Now < deadline)
                System.Threading.Thread.Sleep(50);
        }

        [Fact]
        public void FinishedJobsAreRecordedSearchedGroupedAndCleared()
        {
            _handler.HandleJobCompleted(FinishedJob("Invoice"), TimeSpan.FromSeconds(1));
            _handler.HandleJobCompleted(FinishedJob("Offer"), TimeSpan.FromSeconds(2));
            _handler.HandleJobFailed(FinishedJob("Broken"), TimeSpan.FromSeconds(1), FailureReason.Error);
            WaitForRows(3);

            var (all, total) = _repository.Search("FileName", "", 0, 100, null, null);
            Assert.Equal(3, total);
            // The results are sorted, so row order does not matter; the failed job is stored as
            // Error.
            Assert.Equal(new[] { "Error", "Success", "Success" }, all.Select(j => j.Result).OrderBy(r => r));
            Assert.Equal(2, all.First(j => j.FileName == "Offer.pdf").NumberOfPages);

            // A lower-case column name and search term still find Invoice.pdf, and the window of
            // one hour on either side of now covers the job just written.
            var (found, foundTotal) = _repository.Search("Filename", "invoice", 0, 10, DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1));
            Assert.Equal(1, foundTotal);
            Assert.Equal("Invoice.pdf", found.Single().FileName);
            Assert.Equal(8, found.Single().SizeInBytes);
            // Read back from its JSON, a job keeps its file name and result.
            var read = JsonConvert.DeserializeObject<JobHistoryJob>(JsonConvert.SerializeObject(found.Single()));
            Assert.Equal(("Invoice.pdf", "Success"), (read.FileName, read.Result));

            var grouped = _repository.GetHistoryJobsGroupedByTime(DateTime.Now.AddHours(-1), DateTime.Now.AddMinutes(1), 12);
            // Across the grouped time slots, the totals add up to all three jobs and the errors to
            // the one failed job.
            Assert.Equal(3, grouped.HistoricNumberOfConversionPerDateTimeList.Sum(p => p.Total));
            Assert.Equal(1, grouped.HistoricNumberOfConversionPerDateTimeList.Sum(p => p.Errors));

            _repository.ClearHistory();
            Assert.Equal(0, _repository.Search("FileName", "", 0, 10, null, null).totalCount);
        }

        [Fact]
        public void OldEntriesAreRemoved()
        {
            _repository.Save(new JobHistoryJob(1, "old.pdf", "/out", 1, OutputFormat.Pdf, DateTime.Now.AddDays(-100), new Metadata(), "", 1, TimeSpan.Zero, WorkflowResultState.Success));
            _repository.Save(new JobHistoryJob(2, "new.pdf", "/out", 1, OutputFormat.Pdf, DateTime.Now.AddDays(-1), new Metadata(), "", 1, TimeSpan.Zero, WorkflowResultState.Success));

            // The entry that is 100 days old is removed and the one that is a day old is kept, so
            // MaxAge lies between the two.
            _repository.RemoveOldEntries(ServerJobHistoryDataMapper.MaxAge);

            Assert.Equal("new.pdf", _repository.Search("FileName", "", 0, 10, null, null).jobHistoryList.Single().FileName);
        }
    }
}
