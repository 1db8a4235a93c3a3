/*
 * Supplies the default English title and text for the error message shown when test page printing
 * fails.
 */
using Translatable;

namespace taldario.PDFCreatorServer.UI.Presentation.Commands
{
    public class PrintPdfCreatorServerTestPageTranslation : ITranslatable
    {
        public string InvalidQueueErrorDesc { get; private set; } = "Print failed because of invalid settings in queue.";
        public string InvalidQueueErrorTitle { get; private set; } = "Invalid Settings In Queue";
    }
}
