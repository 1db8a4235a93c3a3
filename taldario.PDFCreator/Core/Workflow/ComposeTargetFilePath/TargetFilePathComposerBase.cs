using System.IO;
using taldario.PDFCreator.Conversion.Jobs.Jobs;

namespace taldario.PDFCreator.Core.Workflow.ComposeTargetFilePath
{
    using taldario.PDFCreator.Conversion.Jobs;
    using taldario.PDFCreator.Conversion.Jobs.FolderProvider;
    using taldario.PDFCreator.Utilities;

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
}
