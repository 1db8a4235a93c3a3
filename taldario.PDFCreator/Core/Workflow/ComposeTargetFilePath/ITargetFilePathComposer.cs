/*
 * Contract to compose a job's output file path and the numbered path of one split part.
 */
using taldario.PDFCreator.Conversion.Jobs.Jobs;

namespace taldario.PDFCreator.Core.Workflow.ComposeTargetFilePath
{
    public interface ITargetFilePathComposer
    {
        string ComposeTargetFilePath(Job job);
        string ComposeNumberedFilePath(string filePath, int number);
    }
}
