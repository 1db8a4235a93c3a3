namespace taldario.PDFCreator.UI.Presentation.Helper
{
    public interface IOpenFileInteractionHelper
    {
        /// <summary>
        /// The file the user chose, or null.
        /// </summary>
        string StartOpenFileInteraction(string title, string filter);
    }
}
