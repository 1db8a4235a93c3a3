/*
 * The restore command asks a yes/no question through the interaction request. It calls the
 * subclass's RestoreDefaultSettings only when the answer is Yes, and what restoring means is left
 * to that subclass. The question and title texts come from the debug tab's translation.
 */
using System.Windows.Input;
using taldario.Obsidian;
using taldario.Obsidian.Trigger;
using taldario.PDFCreator.Conversion.Settings.GroupPolicies;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Interactions.Enums;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.DebugSettings
{
    /// <summary>
    /// Restores the default settings when the user agrees.
    /// </summary>
    public abstract class RestoreSettingsViewModelBase : TranslatableViewModelBase<DebugSettingsTranslation>
    {
        private readonly IInteractionRequest _interactionRequest;

        protected RestoreSettingsViewModelBase(IInteractionRequest interactionRequest, ITranslationUpdater translationUpdater, IGpoSettings gpoSettings) : base(translationUpdater)
        {
            _interactionRequest = interactionRequest;
            RestoreSettingsCommand = new DelegateCommand(_ => AskAndRestore());
        }

        public ICommand RestoreSettingsCommand { get; }

        private void AskAndRestore()
        {
            var interaction = new MessageInteraction(Translation.RestoreDefaultSettingsQuestion, Translation.RestoreDefaultSettings, MessageOptions.YesNo, MessageIcon.Question);
            // The callback gets the finished interaction, and any response other than Yes, such as
            // No, leaves the settings as they are.
            _interactionRequest.Raise(interaction, i =>
            {
                if (i.Response == MessageResponse.Yes)
                    RestoreDefaultSettings();
            });
        }

        /// <summary>
        /// Called only from the confirmation callback, after the user has answered Yes.
        /// </summary>
        protected abstract void RestoreDefaultSettings();
    }
}
