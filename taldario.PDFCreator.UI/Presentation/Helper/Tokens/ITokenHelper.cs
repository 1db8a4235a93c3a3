/*
 * Provides a token replacer filled with example values.
 */
using taldario.PDFCreator.Utilities.Tokens;

namespace taldario.PDFCreator.UI.Presentation.Helper.Tokens
{
    public interface ITokenHelper
    {
        TokenReplacer TokenReplacerWithPlaceHolders { get; }
    }
}
