/*
 * Implements IFontHelper and adds no members of its own.
 */
namespace taldario.PDFCreator.Utilities
{
    public class FontHelper : IFontHelper
    {
    }
}
