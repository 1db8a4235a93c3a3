using taldario.PDFCreator.Conversion.Jobs;

namespace taldario.PDFCreator.Core.Workflow
{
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
}
