using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreator.Conversion.Jobs.Jobs;

namespace taldario.PDFCreator.Conversion.Jobs
{
    /// <summary>
    /// The error codes of a step; true when there are none.
    /// </summary>
    public class ActionResult : List<int>
    {
        public ActionResult()
        {
        }

        public ActionResult(int errorCode)
        {
            Add(errorCode);
        }

        public static implicit operator bool(ActionResult result) => result != null && result.Count == 0;
    }
}

namespace taldario.PDFCreator.Core.Workflow
{
    public enum WorkflowResultState
    {
        Success,
        Cancel,
        Error
    }

    /// <summary>
    /// Outcome of a workflow run; ActionResult holds the error codes of what failed.
    /// </summary>
    public class WorkflowResult
    {
        public WorkflowResult(WorkflowResultState state, ActionResult actionResult)
        {
            State = state;
            ActionResult = actionResult;
        }

        public WorkflowResultState State { get; }
        public ActionResult ActionResult { get; }
    }

    public interface IConversionWorkflow
    {
        WorkflowResult RunWorkflow(Job job);
    }

    public interface IJobCleanUp
    {
        /// <summary>
        /// Deletes what a job leaves behind: its temp folder, its source files and its .inf.
        /// </summary>
        void DoCleanUp(string jobTempFolder, IList<SourceFileInfo> sourceFiles, string infFile);
    }

    public class JobCleanUp : IJobCleanUp
    {
        public virtual void DoCleanUp(string jobTempFolder, IList<SourceFileInfo> sourceFiles, string infFile)
        {
            if (!string.IsNullOrEmpty(jobTempFolder) && Directory.Exists(jobTempFolder))
                Directory.Delete(jobTempFolder, true);
            foreach (var sourceFile in sourceFiles.Where(s => File.Exists(s.Filename)))
                File.Delete(sourceFile.Filename);
            if (File.Exists(infFile))
                File.Delete(infFile);
            // The spool folder of the job goes too once it is empty.
            var infFolder = Path.GetDirectoryName(infFile);
            if (!string.IsNullOrEmpty(infFolder) && Directory.Exists(infFolder) && !Directory.EnumerateFileSystemEntries(infFolder).Any())
                Directory.Delete(infFolder);
        }
    }
}

namespace taldario.PDFCreator.Core.Workflow.ComposeTargetFilePath
{
    using taldario.PDFCreator.Conversion.Jobs;
    using taldario.PDFCreator.Conversion.Jobs.FolderProvider;
    using taldario.PDFCreator.Utilities;
    using taldario.PDFCreator.Utilities.Tokens;

    /// <summary>
    /// Composes the output file of a job: the queue's target folder and its file name template
    /// with the job's tokens replaced, and the extension of the output format.
    /// </summary>
    public abstract class TargetFilePathComposerBase : ITargetFilePathComposer
    {
        private readonly IPathUtil _pathUtil;
        private readonly ISplitDocumentFilePathHelper _splitDocumentFilePathHelper;
        private readonly OutputFormatHelper _outputFormatHelper;
        private readonly ITempFolderProvider _tempFolderProvider;

        protected TargetFilePathComposerBase(IPathUtil pathUtil, ISplitDocumentFilePathHelper splitDocumentFilePathHelper, OutputFormatHelper outputFormatHelper, ITempFolderProvider tempFolderProvider)
        {
            _pathUtil = pathUtil;
            _splitDocumentFilePathHelper = splitDocumentFilePathHelper;
            _outputFormatHelper = outputFormatHelper;
            _tempFolderProvider = tempFolderProvider;
        }

        public string ComposeTargetFilePath(Job job)
        {
            var tokenReplacer = TokenReplacerFactory.BuildTokenReplacer(job);
            var outputFolder = _pathUtil.MakeValidFolderName(tokenReplacer.ReplaceTokens(job.Profile.TargetDirectory));
            if (string.IsNullOrWhiteSpace(outputFolder))
                outputFolder = _tempFolderProvider.TempFolder;
            outputFolder = ConsiderLastSaveDirectory(outputFolder, job);

            var fileName = _pathUtil.MakeValidFileName(tokenReplacer.ReplaceTokens(job.Profile.FileNameTemplate));
            if (string.IsNullOrWhiteSpace(fileName))
                fileName = "document";
            return Path.Combine(outputFolder, fileName + _outputFormatHelper.GetExtension(job.Profile.OutputFormat));
        }

        /// <summary>
        /// Path of the nth file of a job that writes several files, such as one image per page.
        /// </summary>
        public string ComposeNumberedFilePath(string filePath, int number)
        {
            return _splitDocumentFilePathHelper.GetSplitFilePath(filePath, number);
        }

        protected abstract string ConsiderLastSaveDirectory(string outputFolder, Job job);
    }

    public interface ITargetFilePathComposer
    {
        string ComposeTargetFilePath(Job job);
        string ComposeNumberedFilePath(string filePath, int number);
    }
}

namespace taldario.PDFCreator.Core.Workflow
{
    using taldario.PDFCreator.Utilities.Tokens;

    /// <summary>
    /// The tokens a file name template or target folder of a queue may hold for a job.
    /// </summary>
    public static class TokenReplacerFactory
    {
        public static TokenReplacer BuildTokenReplacer(Job job)
        {
            var sourceFile = job.JobInfo.SourceFiles.FirstOrDefault() ?? new SourceFileInfo();
            var metadata = job.JobInfo.Metadata;
            var tokenReplacer = new TokenReplacer();
            tokenReplacer.AddToken("Title", metadata.Title);
            tokenReplacer.AddToken("Author", metadata.Author);
            tokenReplacer.AddToken("Subject", metadata.Subject);
            tokenReplacer.AddToken("Keywords", metadata.Keywords);
            tokenReplacer.AddToken("PrintJobName", metadata.PrintJobName);
            tokenReplacer.AddToken("PrintJobAuthor", metadata.PrintJobAuthor);
            tokenReplacer.AddToken("Username", sourceFile.Author);
            tokenReplacer.AddToken("ClientComputer", sourceFile.ClientComputer);
            tokenReplacer.AddToken("PrinterName", sourceFile.PrinterName);
            tokenReplacer.AddToken("JobId", sourceFile.JobId.ToString());
            tokenReplacer.AddToken("Counter", sourceFile.JobCounter.ToString());
            tokenReplacer.AddToken("ComputerName", Environment.MachineName);
            tokenReplacer.AddToken("DateTime", DateTime.Now.ToString("yyyyMMddHHmmss"));
            return tokenReplacer;
        }
    }
}
