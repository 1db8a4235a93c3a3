/*
 * Why a job ended without success: cancelled, or an error.
 */
namespace taldario.PDFCreator.Core.Services.JobEvents
{
    public enum FailureReason
    {
        Cancel,
        Error
    }
}
