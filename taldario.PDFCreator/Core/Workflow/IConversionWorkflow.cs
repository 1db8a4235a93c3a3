/*
 * Contract to run a job through the workflow and return its outcome.
 */
using taldario.PDFCreator.Conversion.Jobs.Jobs;

namespace taldario.PDFCreator.Core.Workflow
{
    public interface IConversionWorkflow
    {
        WorkflowResult RunWorkflow(Job job);
    }
}
