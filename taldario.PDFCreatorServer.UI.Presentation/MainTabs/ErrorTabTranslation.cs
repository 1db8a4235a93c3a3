/*
 * Holds the English texts for the error-report tab as string properties with default values, and
 * the private setters keep other code from changing them.
 */
using System.Diagnostics.CodeAnalysis;
using Translatable;

namespace taldario.PDFCreatorServer.UI.Presentation.MainTabs
{
    /// <summary>
    /// Silences the inconsistent-naming code inspection for this class.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class ErrorTabTranslation : ITranslatable
    {
        public string ErrorReports { get; private set; } = "Error Reports";
        public string NoErrorReports { get; private set; } = "No Error Reports";
        public string DeleteSelectedReport { get; private set; } = "Delete selected report";
        public string SendSelectedReport { get; private set; } = "Send selected report";
        public string DeleteAllReports { get; private set; } = "Delete all reports";
        public string SendAndDeleteAllReports { get; private set; } = "Send and delete all reports";
    }
}
