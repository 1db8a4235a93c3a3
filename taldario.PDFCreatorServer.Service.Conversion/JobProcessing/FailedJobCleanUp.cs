/*
 * Extends the base job clean-up so that a failed job's files can be kept before that clean-up
 * runs. The settings are read from the provider on each call, so the storing rule is checked again
 * for every failed job.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NLog;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreator.Core.Workflow;
using taldario.PDFCreator.Utilities.IO;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;

namespace taldario.PDFCreatorServer.Service.ServiceCore.JobProcessing
{
    /// <summary>
    /// The clean-up of a failed job, which the worker manager calls. With DoesStoreFailedJobs on,
    /// the job's source files and .inf are first moved into a folder of their own in FailedJobsFolder.
    /// </summary>
    public class FailedJobCleanUp : JobCleanUp
    {
        private readonly IServerSettingsProvider _serverSettingsProvider;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public FailedJobCleanUp(IServerSettingsProvider serverSettingsProvider)
        {
            _serverSettingsProvider = serverSettingsProvider;
        }

        public override void DoCleanUp(string jobTempFolder, IList<SourceFileInfo> sourceFiles, string infFile)
        {
            var settings = _serverSettingsProvider.Settings.ServerAppSettings;
            if (settings.DoesStoreFailedJobs && !string.IsNullOrWhiteSpace(settings.FailedJobsFolder))
            {
                // The subfolder is named after the .inf file without its extension, so job42.inf
                // gives FailedJobsFolder\job42 as the path passed to UniqueDirectory.
                var folder = new UniqueDirectory(Path.Combine(settings.FailedJobsFolder, Path.GetFileNameWithoutExtension(infFile))).MakeUniqueDirectory();
                Directory.CreateDirectory(folder);
                // Files that no longer exist are skipped, so a job with missing sources does not
                // throw here. Each moved file keeps its own name inside the new folder.
                foreach (var file in sourceFiles.Select(s => s.Filename).Append(infFile).Where(File.Exists))
                    File.Move(file, Path.Combine(folder, Path.GetFileName(file)));
                _logger.Info("Files of the failed job {0} stored in {1}", infFile, folder);
            }
            // This runs whether or not any files were stored.
            base.DoCleanUp(jobTempFolder, sourceFiles, infFile);
        }
    }
}
