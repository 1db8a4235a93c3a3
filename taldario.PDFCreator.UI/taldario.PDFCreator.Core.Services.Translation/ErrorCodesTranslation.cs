/*
 * English default texts for the error codes that ErrorCodeInterpreter maps, one property per known
 * code, plus UnknownError for every code its switch does not match.
 */
using Translatable;

namespace taldario.PDFCreator.Core.Services.Translation
{
    public class ErrorCodesTranslation : ITranslatable
    {
        public string UnknownError { get; private set; } = "Unknown error";
        public string ConversionFailed { get; private set; } = "The conversion failed.";
        public string FurtherQueueMissing { get; private set; } = "The queue to forward to does not exist.";
        public string NoTargetDirectory { get; private set; } = "The queue has no target folder.";
        public string NoFileNameTemplate { get; private set; } = "The queue has no file name template.";
    }
}
