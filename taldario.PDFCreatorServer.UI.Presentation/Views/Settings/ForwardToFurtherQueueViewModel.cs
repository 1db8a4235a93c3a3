/*
 * Reuses the forward-to-further-profile view model for server queues. It differs from its base
 * only in the translation type it is bound to, and the constructor passes every dependency through
 * unchanged and in the same order.
 */
using taldario.PDFCreator.Conversion.ActionsInterface;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.SettingsManagement.DefaultSettings;
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreator.UI.Presentation.UserControls;
using taldario.PDFCreator.UI.Presentation.UserControls.Profiles.PreparationActions.ForwardToOtherProfile;
using taldario.PDFCreator.UI.Presentation.Helper;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.Core.Services.Translation;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.Settings
{
    /// <summary>
    /// The type argument is what selects the queue wording.
    /// </summary>
    public class ForwardToFurtherQueueViewModel : ForwardToFurtherProfileViewModelBase<ForwardToFurtherQueueTranslation>
    {
        /// <summary>
        /// The parameter list must stay in step with the base constructor, since each argument is
        /// forwarded by position.
        /// </summary>
        public ForwardToFurtherQueueViewModel(ITranslationUpdater translationUpdater,
            IDispatcher dispatcher,
            EditionHelper editionHelper,
            IActionLocator actionLocator,
            ErrorCodeInterpreter errorCodeInterpreter,
            ICurrentSettingsProvider settingsProvider,
            IDefaultSettingsBuilder defaultSettingsBuilder,
            IActionOrderHelper actionOrderHelper)
            : base(translationUpdater, dispatcher, editionHelper, actionLocator, errorCodeInterpreter, settingsProvider,
                defaultSettingsBuilder, actionOrderHelper)
        {
        }
    }
}
