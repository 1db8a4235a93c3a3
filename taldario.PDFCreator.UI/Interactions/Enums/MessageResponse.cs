/*
 * The button the user chose to close a message dialog.
 */
namespace taldario.PDFCreator.UI.Interactions.Enums
{
    public enum MessageResponse
    {
        OK,
        Cancel,
        Yes,
        No
    }
}
