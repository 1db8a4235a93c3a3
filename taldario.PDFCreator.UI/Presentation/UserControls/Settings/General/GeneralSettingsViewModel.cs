/*
 * Binds the general tab to the language and update interval of the current application settings,
 * reading and writing them through ICurrentSettings on every access. When the settings provider
 * raises SettingsChanged, both properties are re-raised so the view shows the replaced values. The
 * list of languages is taken once, at construction, while the interval choices are rebuilt from
 * the enum on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Services.Translation;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.General
{
    /// <summary>
    /// The general tab: language and update interval.
    /// </summary>
    public class GeneralSettingsViewModel : TranslatableViewModelBase<GeneralSettingsTranslation>
    {
        private readonly ICurrentSettings<ApplicationSettings> _applicationSettings;

        public GeneralSettingsViewModel(ITranslationUpdater translationUpdater, ICurrentSettings<ApplicationSettings> applicationSettings, ILanguageProvider languageProvider,
            ICurrentSettingsProvider currentSettingsProvider)
            : base(translationUpdater)
        {
            _applicationSettings = applicationSettings;
            // Both bound properties depend on the settings object, so both are re-raised on any
            // settings change.
            currentSettingsProvider.SettingsChanged += (sender, args) =>
            {
                RaisePropertyChanged(nameof(CurrentLanguage));
                RaisePropertyChanged(nameof(UpdateInterval));
            };
            // Enumerated once into a list, and the Languages getter returns that same list every
            // time.
            Languages = languageProvider.GetAvailableLanguages().ToList();
        }

        public IList<Language> Languages { get; }

        public string CurrentLanguage
        {
            get => _applicationSettings.Settings.Language;
            set
            {
                // Writes the language string straight into the shared current ApplicationSettings.
                _applicationSettings.Settings.Language = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// A new sequence on every read, listing every UpdateInterval value in the order of its
        /// value.
        /// </summary>
        public IEnumerable<Conversion.Settings.Enums.UpdateInterval> UpdateIntervals => Enum.GetValues(typeof(Conversion.Settings.Enums.UpdateInterval)).Cast<Conversion.Settings.Enums.UpdateInterval>();

        public Conversion.Settings.Enums.UpdateInterval UpdateInterval
        {
            get => _applicationSettings.Settings.UpdateInterval;
            set
            {
                // Writes straight into the shared current ApplicationSettings, just as
                // CurrentLanguage does.
                _applicationSettings.Settings.UpdateInterval = value;
                RaisePropertyChanged();
            }
        }
    }
}
