/*
 * Turns the error codes of an ActionResult into translated text: a header line followed by one
 * line per code, each mapped onto ErrorCodesTranslation by a switch on constant codes.
 */
using System;
using System.Linq;
using taldario.PDFCreator.Conversion.Jobs;
using Translatable;

namespace taldario.PDFCreator.Core.Services.Translation
{
    /// <summary>
    /// The text of the error codes of an action result.
    /// </summary>
    public class ErrorCodeInterpreter
    {
        private readonly ErrorCodesTranslation _translation;

        public ErrorCodeInterpreter(ITranslationFactory translationFactory)
        {
            // Created once here and reused for every call.
            _translation = translationFactory.CreateTranslation<ErrorCodesTranslation>();
        }

        public string GetErrorText(ActionResult actionResult, bool withNumber, string indent, string header)
        {
            // Example: with indent "  ", withNumber true and a code c, the line reads "  c: "
            // followed by its text; an empty result yields only the header.
            var lines = actionResult.Select(code => indent + (withNumber ? code + ": " : "") + GetErrorText(code));
            return string.Join(Environment.NewLine, new[] { header }.Concat(lines));
        }

        private string GetErrorText(int errorCode)
        {
            switch (errorCode)
            {
                case PDFCreatorServer.Service.ServiceCore.Factories.ErrorCodes.ConversionFailed: return _translation.ConversionFailed;
                case PDFCreatorServer.Service.ServiceCore.Factories.ErrorCodes.FurtherQueueMissing: return _translation.FurtherQueueMissing;
                case (int)UI.Presentation.NavigationChecks.ProfileErrorCode.NoTargetDirectory: return _translation.NoTargetDirectory;
                case (int)UI.Presentation.NavigationChecks.ProfileErrorCode.NoFileNameTemplate: return _translation.NoFileNameTemplate;
                // Every code that the four cases above do not match gets UnknownError.
                default: return _translation.UnknownError;
            }
        }
    }
}
