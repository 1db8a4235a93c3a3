/*
 * The sets of buttons a message dialog can offer the user.
 */
namespace taldario.PDFCreator.UI.Interactions.Enums
{
    public enum MessageOptions
    {
        OK,
        OKCancel,
        YesNo,
        YesNoCancel
    }
}
