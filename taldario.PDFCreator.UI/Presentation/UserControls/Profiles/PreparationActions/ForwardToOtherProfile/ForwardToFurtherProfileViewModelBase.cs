/*
 * Edits the ForwardToFurtherProfile settings of the selected profile: whether forwarding is on,
 * and the Guid of the target profile. The possible targets are the current profiles minus the
 * selected one, compared by Guid. Of the injected services, only the settings provider is kept.
 * The base class also receives it as the selected-profile provider and re-raises CurrentProfile
 * while the view is mounted.
 */
using System.Collections.Generic;
using System.Linq;
using taldario.PDFCreator.Conversion.ActionsInterface;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Services.Translation;
using taldario.PDFCreator.Core.SettingsManagement.DefaultSettings;
using taldario.PDFCreator.UI.Presentation.Helper;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Profiles.PreparationActions.ForwardToOtherProfile
{
    using taldario.PDFCreator.UI.Presentation.UserControls.Profiles;

    /// <summary>
    /// Forwarding of the selected profile to another: on or off, and which one.
    /// </summary>
    public abstract class ForwardToFurtherProfileViewModelBase<TTranslation> : ProfileUserControlViewModel<TTranslation> where TTranslation : ForwardToFurtherProfileTranslation, new()
    {
        private readonly ICurrentSettingsProvider _settingsProvider;

        protected ForwardToFurtherProfileViewModelBase(ITranslationUpdater translationUpdater, IDispatcher dispatcher, EditionHelper editionHelper, IActionLocator actionLocator,
            ErrorCodeInterpreter errorCodeInterpreter, ICurrentSettingsProvider settingsProvider, IDefaultSettingsBuilder defaultSettingsBuilder, IActionOrderHelper actionOrderHelper)
            : base(translationUpdater, settingsProvider, dispatcher)
        {
            _settingsProvider = settingsProvider;
        }

        /// <summary>
        /// Evaluated on every read and never re-raised here. For example, with profiles A, B and C
        /// and B selected, it yields A and C.
        /// </summary>
        public IEnumerable<ConversionProfile> FurtherProfiles => _settingsProvider.Profiles.Where(p => p.Guid != CurrentProfile?.Guid);

        public bool IsEnabled
        {
            // With no selected profile, reading falls back to false, but the setter has no such
            // guard and needs a profile to be selected.
            get => CurrentProfile?.ForwardToFurtherProfile.Enabled ?? false;
            set
            {
                CurrentProfile.ForwardToFurtherProfile.Enabled = value;
                RaisePropertyChanged();
            }
        }

        public string SelectedProfileGuid
        {
            // Reading yields null when no profile is selected; setting it dereferences
            // CurrentProfile just as IsEnabled does.
            get => CurrentProfile?.ForwardToFurtherProfile.ProfileGuid;
            set
            {
                CurrentProfile.ForwardToFurtherProfile.ProfileGuid = value;
                RaisePropertyChanged();
            }
        }
    }
}
