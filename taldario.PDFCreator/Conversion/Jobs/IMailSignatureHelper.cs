/*
 * Composes the mail signature text and returns it as one string.
 */
namespace taldario.PDFCreator.Conversion.Jobs
{
    public interface IMailSignatureHelper
    {
        string ComposeMailSignature();
    }
}
