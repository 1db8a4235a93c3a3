/*
 * Names how a workflow run ended: it succeeded, was cancelled or failed.
 */
namespace taldario.PDFCreator.Core.Workflow
{
    public enum WorkflowResultState
    {
        Success,
        Cancel,
        Error
    }
}
