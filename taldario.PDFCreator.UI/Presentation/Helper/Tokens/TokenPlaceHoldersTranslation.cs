/*
 * The default English example text for the Title token.
 */
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.Helper.Tokens
{
    public class TokenPlaceHoldersTranslation : ITranslatable
    {
        public string TitleOfThePrintJob { get; private set; } = "Title of the print job";
    }
}
