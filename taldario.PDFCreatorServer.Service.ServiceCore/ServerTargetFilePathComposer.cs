/*
 * Target path composer for the server that overrides ConsiderLastSaveDirectory to return the
 * output folder it receives unchanged, so this step leaves the folder as computed; everything else
 * comes from TargetFilePathComposerBase.
 */
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Conversion.Jobs.FolderProvider;
using taldario.PDFCreator.Conversion.Jobs.Jobs;
using taldario.PDFCreator.Core.Workflow.ComposeTargetFilePath;
using taldario.PDFCreator.Utilities;

namespace taldario.PDFCreatorServer.Service.ServiceCore
{
    public class ServerTargetFilePathComposer : TargetFilePathComposerBase
    {
        public ServerTargetFilePathComposer(IPathUtil pathUtil, ISplitDocumentFilePathHelper splitDocumentFilePathHelper, OutputFormatHelper outputFormatHelper, ITempFolderProvider tempFolderProvider) : base(pathUtil, splitDocumentFilePathHelper, outputFormatHelper, tempFolderProvider)
        {
        }

        protected override string ConsiderLastSaveDirectory(string outputFolder, Job job)
        {
            return outputFolder;
        }
    }
}
