/*
 * Renames the selected queue through an input dialog that starts with the current name. The typed
 * name is written to the profile only if the user confirms it. The selected profile is then
 * assigned to itself again.
 */
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.Obsidian.Trigger;
using System.Collections.ObjectModel;

namespace taldario.PDFCreatorServer.UI.Presentation.Commands.QueueManagementCommands
{
    public class QueueRenameCommand : QueueCommandBase
    {
        private readonly IInteractionRequest _interactionRequest;

        public QueueRenameCommand(IInteractionRequest interactionRequest,
            ICurrentSettingsProvider currentSettingsProvider,
            ICurrentSettings<ObservableCollection<ConversionProfile>> profilesProvider,
            ITranslationUpdater translationUpdater) :
                base(currentSettingsProvider, profilesProvider, translationUpdater)
        {
            _interactionRequest = interactionRequest;
            // Lets bound controls re-check CanExecute when the selection changes.
            CurrentSettingsProvider.SelectedProfileChanged += (sender, args) => RaiseCanExecuteChanged();
        }

        public override bool CanExecute(object parameter)
        {
            return CurrentSettingsProvider.SelectedProfile != null;
        }

        public override void Execute(object parameter)
        {
            var title = Translation.RenameQueue;
            var message = Translation.EnterNewQueueName;
            // QueueNameIsValid rejects names already in the list, so submitting the current name
            // unchanged fails validation.
            var interaction = new InputInteraction(title, message, QueueNameIsValid);
            interaction.InputText = CurrentSettingsProvider.SelectedProfile.Name;

            _interactionRequest.Raise(interaction, RenameQueueCallback);
        }

        /// <summary>
        /// The name has already passed validation. Cancelling leaves the profile untouched.
        /// </summary>
        private void RenameQueueCallback(InputInteraction interaction)
        {
            if (interaction.Success)
            {
                CurrentSettingsProvider.SelectedProfile.Name = interaction.InputText;
                //refresh view
                CurrentSettingsProvider.SelectedProfile = CurrentSettingsProvider.SelectedProfile;
            }
        }
    }
}
