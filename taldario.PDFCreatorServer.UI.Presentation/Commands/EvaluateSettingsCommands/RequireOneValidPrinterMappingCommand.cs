/*
 * Checks that the current application settings map at least one printer to a profile in the
 * current profile list, and reports the outcome through IsDone. On failure it shows an error
 * message and then signals Error. Otherwise it signals Success without showing anything. Both
 * settings objects are read on every Execute, so whatever they hold at that moment is what gets
 * checked.
 */
using taldario.PDFCreator.Conversion.Jobs.Jobs;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Services.Macros;
using taldario.PDFCreator.UI.Interactions.Enums;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Presentation.Commands;
using taldario.PDFCreator.UI.Presentation.Commands.EvaluateSettingsCommands;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;
using System;
using System.Collections.ObjectModel;
using taldario.Obsidian.Trigger;
using taldario.PDFCreator.UI.Presentation;

namespace taldario.PDFCreatorServer.UI.Presentation.Commands.EvaluateSettingsCommands
{
    public class RequireOneValidPrinterMappingCommand : TranslatableCommandBase<EvaluateSettingsAndNotifyUserTranslation>, IWaitableCommand
    {
        private readonly ICurrentSettings<ObservableCollection<ConversionProfile>> _currentConversionProfiles;
        private readonly ICurrentSettings<ApplicationSettings> _currentApplicationSettings;
        private readonly IInteractionRequest _interactionRequest;
        /// <summary>
        /// Raised once per Execute, after any error message has been raised, so a caller waiting on
        /// the command learns the result.
        /// </summary>
        public event EventHandler<MacroCommandIsDoneEventArgs> IsDone;

        public RequireOneValidPrinterMappingCommand(ITranslationUpdater translationUpdater,
            ICurrentSettings<ObservableCollection<ConversionProfile>> currentConversionProfiles,
            ICurrentSettings<ApplicationSettings> currentApplicationSettings,
            IInteractionRequest interactionRequest) : base(translationUpdater)
        {
            _currentConversionProfiles = currentConversionProfiles;
            _currentApplicationSettings = currentApplicationSettings;
            _interactionRequest = interactionRequest;
        }

        public override bool CanExecute(object parameter)
        {
            // Always executable: a missing mapping is reported through IsDone, not by disabling
            // the command.
            return true;
        }

        public override void Execute(object parameter)
        {
            if (!AtLeastOnePrinterHasValidMapping())
            {
                string title = Translation.Error;

                MessageInteraction interaction = new MessageInteraction(Translation.NoPrinterMapping, title, MessageOptions.OK, MessageIcon.Error);

                _interactionRequest.Raise(interaction);
                IsDone?.Invoke(this, new MacroCommandIsDoneEventArgs(ResponseStatus.Error));
            }
            else
            {
                IsDone?.Invoke(this, new MacroCommandIsDoneEventArgs(ResponseStatus.Success));
            }
        }

        /// <summary>
        /// A nested scan that compares each mapping's ProfileGuid with each profile's Guid and
        /// stops at the first match. Example: with profiles A and B and mappings pointing to B and
        /// to an unknown C, the scan returns true through B. With no profiles or no mappings, it
        /// returns false.
        /// </summary>
        private bool AtLeastOnePrinterHasValidMapping()
        {
            foreach (var profile in _currentConversionProfiles.Settings)
            {
                foreach (var printerMapping in _currentApplicationSettings.Settings.PrinterMappings)
                {
                    if (printerMapping.ProfileGuid == profile.Guid)
                        return true;
                }
            }
            return false;
        }
    }
}
