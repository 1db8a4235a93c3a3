/*
 * Builds the TitleReplacer that JobInfoManager applies to each document title it reads.
 */
namespace taldario.PDFCreator.Conversion.Jobs
{
    public interface ITitleReplacerProvider
    {
        TitleReplacer BuildTitleReplacer();
    }
}
