/*
 * Binds the debug tab to the logging level in the current application settings, and to two
 * commands that hand ini export and import to the ini settings assistant. LoggingLevel reads and
 * writes through ICurrentSettings on every access rather than caching a value. When the provider
 * raises SettingsChanged, the property is re-raised so the view shows the new level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using taldario.Obsidian;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.UI.Presentation.Assistants;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.DebugSettings
{
    /// <summary>
    /// The debug tab: the logging level, and settings exported to and loaded from ini files.
    /// </summary>
    public class DebugSettingsViewModel : TranslatableViewModelBase<DebugSettingsTranslation>
    {
        /// <summary>
        /// Not cached: LoggingLevel asks it for Settings on every get and set.
        /// </summary>
        private readonly ICurrentSettings<ApplicationSettings> _applicationSettings;

        public DebugSettingsViewModel(ITranslationUpdater translationUpdater, ICurrentSettings<ApplicationSettings> applicationSettings, IIniSettingsAssistant iniSettingsAssistant,
            ICurrentSettingsProvider currentSettingsProvider)
            : base(translationUpdater)
        {
            _applicationSettings = applicationSettings;
            // Restoring or loading settings replaces them; the view shows the new ones.
            currentSettingsProvider.SettingsChanged += (sender, args) => RaisePropertyChanged(nameof(LoggingLevel));
            // Export runs synchronously as a DelegateCommand, while load runs as an AsyncCommand.
            ExportSettingsCommand = new DelegateCommand(_ => iniSettingsAssistant.SaveIniSettings());
            LoadSettingsCommand = new AsyncCommand(_ => iniSettingsAssistant.LoadIniSettings());
        }

        /// <summary>
        /// A new sequence on every read, listing every LoggingLevel value in the order of its
        /// value.
        /// </summary>
        public IEnumerable<Conversion.Settings.Enums.LoggingLevel> LoggingLevels => Enum.GetValues(typeof(Conversion.Settings.Enums.LoggingLevel)).Cast<Conversion.Settings.Enums.LoggingLevel>();

        public Conversion.Settings.Enums.LoggingLevel LoggingLevel
        {
            get => _applicationSettings.Settings.LoggingLevel;
            // Writes straight into the shared current ApplicationSettings, so any other view that
            // reads it sees the new level.
            set
            {
                _applicationSettings.Settings.LoggingLevel = value;
                RaisePropertyChanged();
            }
        }

        public ICommand ExportSettingsCommand { get; }
        public ICommand LoadSettingsCommand { get; }
    }
}
