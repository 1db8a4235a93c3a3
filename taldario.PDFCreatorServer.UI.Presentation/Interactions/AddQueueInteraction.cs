/*
 * Carries a conversion profile into the add-queue dialog together with an optional name validator,
 * and reports back whether the user confirmed.
 */
using taldario.Obsidian.Interaction;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.UI.Interactions;

namespace taldario.PDFCreatorServer.UI.Presentation.Interactions
{
    public class AddQueueInteraction : IInteraction
    {
        public ConversionProfile Queue { get; }

        public AddQueueInteraction(ConversionProfile profile, System.Func<string, InputValidation> isValidQueueName)
        {
            Queue = profile;
            IsValidQueueName = isValidQueueName;
        }

        /// <summary>
        /// May be null, in which case the view model skips validation.
        /// </summary>
        public System.Func<string, InputValidation> IsValidQueueName { get; }
        public bool Success { get; set; }
    }
}
