namespace taldario.PDFCreator.UI.Presentation.Helper
{
    /// <summary>
    /// The colour that marks highlighted text.
    /// </summary>
    public interface IHightlightColorRegistration
    {
        System.Windows.Media.Color HighlightColor { get; }
    }
}
