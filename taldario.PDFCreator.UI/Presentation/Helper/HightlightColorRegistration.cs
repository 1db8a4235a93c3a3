/*
 * Holds the highlight colour given at construction; it cannot change afterwards.
 */
namespace taldario.PDFCreator.UI.Presentation.Helper
{
    public class HightlightColorRegistration : IHightlightColorRegistration
    {
        public HightlightColorRegistration(System.Windows.Media.Color highlightColor)
        {
            HighlightColor = highlightColor;
        }

        public System.Windows.Media.Color HighlightColor { get; }
    }
}
