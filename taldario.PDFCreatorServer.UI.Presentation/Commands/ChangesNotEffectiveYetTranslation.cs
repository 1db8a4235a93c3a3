/*
 * Holds the default English texts for the notice shown when settings are saved while the
 * PDFCreator service is running.
 */
using Translatable;

namespace taldario.PDFCreatorServer.UI.Presentation.Commands
{
    public class ChangesNotEffectiveYetTranslation : ITranslatable
    {
        public string ChangesWillAffectRunningService { get; private set; } = "Changes not effective yet";
        public string SettingChangesAffectService { get; private set; } = "The PDFCreator service is currently running.\nThe changed settings will come into effect with every new job.";
    }
}
