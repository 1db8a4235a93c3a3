/*
 * Saves the server settings when they differ from the stored state. If the PDFCreator service is
 * running, it also tells the user that the changes apply only to new jobs. Execute and
 * ExecuteWithoutNotification share one path and differ only in whether that notice may appear.
 * StoreCurrentSettings is called before the change check.
 */
using taldario.Obsidian.Trigger;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Interactions.Enums;
using taldario.PDFCreator.UI.Presentation.Commands;
using taldario.PDFCreator.UI.Presentation.Helper;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.UI.Presentation.Helper;
using Translatable;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;

namespace taldario.PDFCreatorServer.UI.Presentation.Commands
{

    public class ServerSaveChangedSettingsCommand : TranslatableCommandBase<ChangesNotEffectiveYetTranslation>, ISaveChangedSettingsCommand
    {
        private readonly taldario.PDFCreator.UI.Presentation.ICurrentSettingsProvider _currentSettingsProvider;

        private readonly IServerSettingsProvider _settingsProvider;

        private readonly ISettingsChanged _settingsChanged;

        private readonly IServerSettingsManager _serverSettingsManager;

        private readonly IPdfCreatorService _pdfCreatorService;

        private readonly IInteractionRequest _interactionRequest;

        public ServerSaveChangedSettingsCommand(taldario.PDFCreator.UI.Presentation.ICurrentSettingsProvider currentSettingsProvider, IServerSettingsProvider settingsProvider,
            ISettingsChanged settingsChanged, IServerSettingsManager serverSettingsManager, IPdfCreatorService pdfCreatorService,
            IInteractionRequest interactionRequest, ITranslationUpdater translationUpdater) : base(translationUpdater)
        {
            _currentSettingsProvider = currentSettingsProvider;
            _settingsProvider = settingsProvider;
            _settingsChanged = settingsChanged;
            _serverSettingsManager = serverSettingsManager;
            _pdfCreatorService = pdfCreatorService;
            _interactionRequest = interactionRequest;
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            SettingsChangedExecute(true);
        }

        /// <summary>
        /// Same save path as Execute, but never shows the running-service notice.
        /// </summary>
        public void ExecuteWithoutNotification()
        {
            SettingsChangedExecute(false);
        }

        private void SettingsChangedExecute(bool notifyUser)
        {
            // Runs before HaveChanged, so the check and the save see what StoreCurrentSettings has
            // written.
            _currentSettingsProvider.StoreCurrentSettings();

            // When nothing changed, nothing is saved and no notice appears.
            if (_settingsChanged.HaveChanged())
            {
                _serverSettingsManager.SaveSettings(_settingsProvider.Settings);

                if (notifyUser)
                {
                    NotifyUserChangesAffectService();
                }
            }
        }

        /// <summary>
        /// Skipped when the service is not running, because then there is no job in progress for
        /// the changes to miss.
        /// </summary>
        private void NotifyUserChangesAffectService()
        {
            if (!_pdfCreatorService.IsRunning())
            {
                return;
            }

            var interaction = new MessageInteraction(
                    Translation.SettingChangesAffectService,
                    Translation.ChangesWillAffectRunningService, MessageOptions.OK, MessageIcon.PDFCreator);
            _interactionRequest.Raise(interaction);
        }
    }
}
