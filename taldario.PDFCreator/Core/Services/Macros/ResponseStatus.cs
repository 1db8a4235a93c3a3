/*
 * Outcome of a command: succeeded, cancelled, or ended with an error.
 */
namespace taldario.PDFCreator.Core.Services.Macros
{
    public enum ResponseStatus
    {
        Success,
        Cancel,
        Error
    }
}
