/*
 * Adds the profiles from an ini file to the current profile collection, together with the printer
 * mappings that point at them. The load command asks for an .ini file through the open-file
 * interaction and passes the chosen path to Load. A subclass decides how the file is parsed.
 * Profiles are matched by Guid and mappings by printer name, and nothing already present is
 * replaced.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using taldario.Obsidian;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Services;
using taldario.PDFCreator.UI.Presentation.Assistants;
using taldario.PDFCreator.UI.Presentation.Helper;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.DebugSettings
{
    /// <summary>
    /// Adds the profiles of an ini file, with their printer mappings, to the current ones;
    /// profiles that are there already are left out.
    /// </summary>
    public abstract class LoadSpecificProfileViewModelBase : TranslatableViewModelBase<DebugSettingsTranslation>
    {
        private readonly IOpenFileInteractionHelper _openFileInteractionHelper;
        private readonly ICurrentSettings<ObservableCollection<ConversionProfile>> _profilesProvider;
        private readonly ICurrentSettings<ApplicationSettings> _applicationSettingsProvider;

        protected LoadSpecificProfileViewModelBase(IOpenFileInteractionHelper openFileInteractionHelper, ICommandLocator commandLocator,
            ICurrentSettings<ObservableCollection<ConversionProfile>> profilesProvider, ICurrentSettings<ApplicationSettings> applicationSettingsProvider,
            IIniSettingsAssistant iniSettingsAssistant, ITranslationUpdater translationUpdater) : base(translationUpdater)
        {
            _openFileInteractionHelper = openFileInteractionHelper;
            _profilesProvider = profilesProvider;
            _applicationSettingsProvider = applicationSettingsProvider;
            // The open-file dialog uses Title as its caption and offers only *.ini files, and Load
            // ignores a null or empty result.
            LoadCommand = new DelegateCommand(_ => Load(_openFileInteractionHelper.StartOpenFileInteraction(Title, "ini files (*.ini)|*.ini")));
        }

        public abstract string Title { get; }
        public abstract string Description { get; }
        public ICommand LoadCommand { get; }

        /// <summary>
        /// Returns the file's profiles and printer mappings, and both lists must be non-null
        /// because Load enumerates them.
        /// </summary>
        protected abstract (IList<ConversionProfile> profiles, IList<PrinterMapping> printerMappings) LoadFromIniFile(string iniFile);

        public void Load(string iniFile)
        {
            if (string.IsNullOrEmpty(iniFile))
                return;
            var (profiles, printerMappings) = LoadFromIniFile(iniFile);
            // ToList matters here. Without it, the query would run again in the mapping filter
            // after the adds, when every added profile already exists, and `added` would be empty.
            // Example: if the file has Guids A and B and A already exists, then added is [B].
            var added = profiles.Where(p => _profilesProvider.Settings.All(existing => existing.Guid != p.Guid)).ToList();
            foreach (var profile in added)
                _profilesProvider.Settings.Add(profile);
            var mappings = _applicationSettingsProvider.Settings.PrinterMappings;
            // A mapping is taken only if its profile was just added and no mapping for its printer
            // exists yet. Mappings added in this loop count as existing for later ones, so of two
            // mappings for printer P, the first wins.
            foreach (var mapping in printerMappings.Where(m => added.Any(p => p.Guid == m.ProfileGuid) && mappings.All(existing => existing.PrinterName != m.PrinterName)))
                mappings.Add(mapping);
        }
    }
}
