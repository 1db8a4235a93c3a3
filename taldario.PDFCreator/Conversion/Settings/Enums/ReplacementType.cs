/*
 * How a title replacement matches; TitleReplacer treats Replace as its default case.
 */
namespace taldario.PDFCreator.Conversion.Settings.Enums
{
    public enum ReplacementType
    {
        Replace,
        Start,
        End,
        RegEx
    }
}
