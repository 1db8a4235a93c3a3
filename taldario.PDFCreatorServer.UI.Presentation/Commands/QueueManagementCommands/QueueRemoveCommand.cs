/*
 * Removes the selected queue after a yes/no confirmation. The callback deletes the profile, then
 * every printer mapped to its Guid along with those mappings, and then selects another profile.
 * CanExecute depends on the selection and the profile count, so CanExecuteChanged is raised when
 * either may change.
 */
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Interactions.Enums;
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreator.UI.Presentation.Assistants;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.Obsidian.Trigger;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using taldario.PDFCreator.UI.Presentation.Commands;

namespace taldario.PDFCreatorServer.UI.Presentation.Commands.QueueManagementCommands
{
    public class QueueRemoveCommand : QueueCommandBase
    {
        private readonly IInteractionRequest _interactionRequest;
        private readonly ICurrentSettings<ObservableCollection<PrinterMapping>> _printerMappings;
        private readonly IUacAssistant _uacAssistant;

        public QueueRemoveCommand(IInteractionRequest interactionRequest,
            ICurrentSettings<ObservableCollection<ConversionProfile>> profiles, ICurrentSettings<ObservableCollection<PrinterMapping>> printerMappings,
            ICurrentSettingsProvider currentSettingsProvider,
            ITranslationUpdater translationUpdater,
            IUacAssistant uacAssistant) :
                base(currentSettingsProvider, profiles, translationUpdater)
        {
            _interactionRequest = interactionRequest;
            _printerMappings = printerMappings;
            _uacAssistant = uacAssistant;
            // Re-evaluates CanExecute whenever the selection changes, so bound buttons enable or
            // disable themselves.
            CurrentSettingsProvider.SelectedProfileChanged += (sender, args) => RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Disabled when the list is empty or nothing is selected.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            if (_profilesProvider.Settings.Count <= 0) return false;
            return CurrentSettingsProvider.SelectedProfile != null;
        }

        public override void Execute(object parameter)
        {
            var title = Translation.RemoveQueue;
            // Relies on CanExecute having ensured that SelectedProfile is not null.
            var interaction = new MessageInteraction(Translation.FormatRemoveQueueForSure(CurrentSettingsProvider.SelectedProfile.Name), title,
                MessageOptions.YesNo, MessageIcon.Question);
            _interactionRequest.Raise(interaction, RemoveQueueCallback);
        }

        private void RemoveQueueCallback(MessageInteraction interaction)
        {
            // Any answer other than Yes leaves everything unchanged.
            if (interaction.Response != MessageResponse.Yes)
                return;

            // The reference is kept so its Guid can still find the mappings after the profile has
            // left the list.
            var currentProfile = CurrentSettingsProvider.SelectedProfile;
            _profilesProvider.Settings.Remove(currentProfile);

            // ToList copies the matches first, because removing from the collection while
            // enumerating it would throw.
            var mappingsToRemove = _printerMappings.Settings.Where(pm => pm.ProfileGuid == currentProfile.Guid).ToList();
            foreach (var printerMapping in mappingsToRemove)
            {
                // A queue can have several mappings, and each mapped printer is deleted before its
                // mapping.
                _uacAssistant.DeletePrinter(printerMapping.PrinterName);
                _printerMappings.Settings.Remove(printerMapping);
            }

            //If no queue is left after the removal, select a new default profile
            if (_profilesProvider.Settings.Count == 0)
            {
                CurrentSettingsProvider.SelectedProfile = new ConversionProfile();
            }
            else
            {
                // The removed queue gives way to the first one left.
                CurrentSettingsProvider.SelectedProfile = _profilesProvider.Settings[0];
            }

            // The profile count may have dropped, so CanExecute is re-evaluated.
            RaiseCanExecuteChanged();
        }
    }
}
