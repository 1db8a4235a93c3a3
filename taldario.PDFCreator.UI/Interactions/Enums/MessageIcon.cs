/*
 * The icons a message dialog can show beside its text.
 */
namespace taldario.PDFCreator.UI.Interactions.Enums
{
    public enum MessageIcon
    {
        None,
        Info,
        Information,
        Exclamation,
        Question,
        Warning,
        Error,
        PDFCreator
    }
}
