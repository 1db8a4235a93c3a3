/*
 * English default texts of the interactive workflow's error message: a title and an introductory
 * line.
 */
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.WorkflowQuery
{
    public class InteractiveWorkflowTranslation : ITranslatable
    {
        public string Error { get; private set; } = "Error";
        public string AnErrorOccured { get; private set; } = "An error occurred:";
    }
}
