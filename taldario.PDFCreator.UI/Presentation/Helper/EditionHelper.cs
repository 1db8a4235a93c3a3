namespace taldario.PDFCreator.UI.Presentation.Helper
{
    /// <summary>
    /// The edition of the program: the server edition, which has every feature.
    /// </summary>
    public class EditionHelper
    {
    }
}
