using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreator.Conversion.Jobs.Jobs;
using taldario.PDFCreator.Core.Workflow;
using taldario.PDFCreatorServer.Service.ServiceCore.Helper;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;

namespace taldario.PDFCreatorServer.Service.ServiceCore.JobHistory
{
    /// <summary>
    /// Saves finished jobs into the history while it is switched on, and removes old entries daily.
    /// </summary>
    public class ServerJobHistoryDataMapper : IServerJobHistoryDataMapper
    {
        /// <summary>
        /// The daily cleanup removes entries older than this.
        /// </summary>
        public static readonly TimeSpan MaxAge = TimeSpan.FromDays(90);
        private readonly IJobHistoryRepository _repository;
        private readonly IFileInfoProvider _fileInfoProvider;
        private readonly ITimer _timer;
        private readonly IServerSettingsProvider _serverSettingsProvider;

        public ServerJobHistoryDataMapper(IJobHistoryRepository repository, IFileInfoProvider fileInfoProvider, ITimer timer, IServerSettingsProvider serverSettingsProvider)
        {
            _repository = repository;
            _fileInfoProvider = fileInfoProvider;
            _timer = timer;
            _serverSettingsProvider = serverSettingsProvider;
        }

        public Task<(List<JobHistoryJob> jobHistoryList, int totalCount)> SearchAsync(string columnName, string searchValue, int skip, int limit, DateTime? fromDate, DateTime? toDate)
        {
            return Task.Run(() => _repository.Search(columnName, searchValue, skip, limit, fromDate, toDate));
        }

        public Task SaveAsync(Job job, TimeSpan elapsedTime, WorkflowResultState resultState)
        {
            // Only an explicit false switches saving off. With no settings loaded, the job is
            // still saved.
            if (_serverSettingsProvider.Settings?.ApplicationSettings.JobHistory.Enabled == false)
                return Task.CompletedTask;
            // Built before Task.Run, so the size of the output file and the creation time are
            // taken at the call, not when the task runs.
            var historyJob = BuildHistoryJob(job, elapsedTime, resultState);
            return Task.Run(() => _repository.Save(historyJob));
        }

        private JobHistoryJob BuildHistoryJob(Job job, TimeSpan elapsedTime, WorkflowResultState resultState)
        {
            // Only the first source file and the first output file are recorded. A job without
            // source files gets an empty SourceFileInfo.
            var source = job.JobInfo.SourceFiles.FirstOrDefault() ?? new SourceFileInfo();
            var outputFile = job.OutputFiles.FirstOrDefault();
            var fileInfo = outputFile == null ? null : _fileInfoProvider.GetFileInfo(outputFile);
            // A missing output file is recorded with size 0.
            var size = fileInfo != null && fileInfo.Exists ? fileInfo.Length : 0;
            return new JobHistoryJob(source.JobId, outputFile == null ? "" : Path.GetFileName(outputFile), outputFile == null ? "" : Path.GetDirectoryName(outputFile),
                size, job.Profile.OutputFormat, DateTime.Now, job.JobInfo.Metadata, source.ClientComputer, job.JobInfo.TotalPages, elapsedTime, resultState);
        }

        public Task ClearAsync()
        {
            return Task.Run(() => _repository.ClearHistory());
        }

        public void LaunchCleanUpTimer()
        {
            // The first cleanup runs at once, with no delay, and then once a day.
            _timer.Start(state => _repository.RemoveOldEntries(MaxAge), TimeSpan.Zero, TimeSpan.FromDays(1));
        }
    }
}
