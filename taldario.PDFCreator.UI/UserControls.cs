using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Prism.Events;
using Prism.Regions;
using taldario.Obsidian;
using taldario.Obsidian.Trigger;
using taldario.PDFCreator.Conversion.ActionsInterface;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Conversion.Settings.GroupPolicies;
using taldario.PDFCreator.Core.Services;
using taldario.PDFCreator.Core.Services.Translation;
using taldario.PDFCreator.Core.SettingsManagement.DefaultSettings;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Interactions.Enums;
using taldario.PDFCreator.UI.Presentation.Assistants;
using taldario.PDFCreator.UI.Presentation.Commands;
using taldario.PDFCreator.UI.Presentation.Helper;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Profiles
{
    /// <summary>
    /// A view model that shows a part of the selected profile.
    /// </summary>
    public abstract class ProfileUserControlViewModel<TTranslation> : TranslatableViewModelBase<TTranslation>, IMountable where TTranslation : ITranslatable, new()
    {
        protected readonly ISelectedProfileProvider _selectedProfileProvider;
        private readonly IDispatcher _dispatcher;

        protected ProfileUserControlViewModel(ITranslationUpdater translationUpdater, ISelectedProfileProvider selectedProfileProvider, IDispatcher dispatcher)
            : base(translationUpdater)
        {
            _selectedProfileProvider = selectedProfileProvider;
            _dispatcher = dispatcher;
        }

        public ConversionProfile CurrentProfile => _selectedProfileProvider?.SelectedProfile;

        private void OnSelectedProfileChanged(object sender, PropertyChangedEventArgs args)
        {
            _dispatcher.BeginInvoke(() => RaisePropertyChanged(nameof(CurrentProfile)));
        }

        public virtual void MountView()
        {
            _selectedProfileProvider.SelectedProfileChanged += OnSelectedProfileChanged;
        }

        public virtual void UnmountView()
        {
            _selectedProfileProvider.SelectedProfileChanged -= OnSelectedProfileChanged;
        }
    }

    public class SaveOutputFormatTranslation : ITranslatable
    {
        public string TargetFolder { get; private set; } = "Target folder:";
        public string FileNameTemplate { get; private set; } = "File name template:";
        public string OutputFormat { get; private set; } = "Output format:";
    }

    /// <summary>
    /// Where and how the selected queue saves: folder, file name template and output format.
    /// </summary>
    public class SaveOutputFormatMetadataViewModel : ProfileUserControlViewModel<SaveOutputFormatTranslation>
    {
        public SaveOutputFormatMetadataViewModel(ITranslationUpdater translationUpdater, ISelectedProfileProvider selectedProfileProvider, IDispatcher dispatcher)
            : base(translationUpdater, selectedProfileProvider, dispatcher)
        {
        }

        public IEnumerable<Conversion.Settings.Enums.OutputFormat> OutputFormats => Enum.GetValues(typeof(Conversion.Settings.Enums.OutputFormat)).Cast<Conversion.Settings.Enums.OutputFormat>();
    }

    public class TestPageTranslation : ITranslatable
    {
        public string PrintTestPage { get; private set; } = "Print test page";
    }

    /// <summary>
    /// The button that prints a test page with the selected queue.
    /// </summary>
    public class WorkflowEditorTestPageUserControlViewModel : TranslatableViewModelBase<TestPageTranslation>
    {
        public WorkflowEditorTestPageUserControlViewModel(ITranslationUpdater translationUpdater, ICommandLocator commandLocator) : base(translationUpdater)
        {
            TestPageCommand = commandLocator.GetCommand<IPrintTestPageAsyncCommand>();
        }

        public ICommand TestPageCommand { get; }
    }
}

namespace taldario.PDFCreator.UI.Presentation.UserControls.Profiles.PreparationActions.ForwardToOtherProfile
{
    using taldario.PDFCreator.UI.Presentation.UserControls.Profiles;

    public class ForwardToFurtherProfileTranslation : ITranslatable
    {
        public virtual string DisplayName { get; protected set; } = "Forward to profile";
        public virtual string SelectProfile { get; protected set; } = "Select profile:";
        public virtual string Title { get; set; } = "Forward to profile";
        public virtual string InfoText { get; set; } = "Convert the document again with another profile.";
    }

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

        public IEnumerable<ConversionProfile> FurtherProfiles => _settingsProvider.Profiles.Where(p => p.Guid != CurrentProfile?.Guid);

        public bool IsEnabled
        {
            get => CurrentProfile?.ForwardToFurtherProfile.Enabled ?? false;
            set
            {
                CurrentProfile.ForwardToFurtherProfile.Enabled = value;
                RaisePropertyChanged();
            }
        }

        public string SelectedProfileGuid
        {
            get => CurrentProfile?.ForwardToFurtherProfile.ProfileGuid;
            set
            {
                CurrentProfile.ForwardToFurtherProfile.ProfileGuid = value;
                RaisePropertyChanged();
            }
        }
    }
}

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings
{
    public class SettingsButtonsTranslation : ITranslatable
    {
        public string Save { get; private set; } = "Save";
        public string Cancel { get; private set; } = "Cancel";
        public string LoadSettings { get; private set; } = "Load settings";
        public string SaveSettings { get; private set; } = "Save settings";
    }

    /// <summary>
    /// The buttons below the settings: save them.
    /// </summary>
    public class CreatorSettingsButtonsViewModel : TranslatableViewModelBase<SettingsButtonsTranslation>
    {
        public CreatorSettingsButtonsViewModel(IGpoSettings gpoSettings, ITranslationUpdater translationUpdater, IEventAggregator eventAggregator, ICommandLocator commandLocator,
            EditionHelper editionHelper, IDispatcher dispatcher, IRegionManager regionManager) : base(translationUpdater)
        {
            SaveCommand = commandLocator.GetCommand<ISaveChangedSettingsCommand>();
        }

        public ICommand SaveCommand { get; }
    }
}

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.Shared
{
    /// <summary>
    /// Save or drop the changed settings.
    /// </summary>
    public class SaveCancelButtonsViewModel : TranslatableViewModelBase<Settings.SettingsButtonsTranslation>
    {
        public SaveCancelButtonsViewModel(ITranslationUpdater translationUpdater, ICommandLocator commandLocator, ICurrentSettingsProvider currentSettingsProvider)
            : base(translationUpdater)
        {
            SaveCommand = commandLocator.GetCommand<ISaveChangedSettingsCommand>();
            CancelCommand = new DelegateCommand(_ => currentSettingsProvider.Reset(true));
        }

        public ICommand SaveCommand { get; }
        public ICommand CancelCommand { get; }
    }
}

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.DebugSettings
{
    public class DebugSettingsTranslation : ITranslatable
    {
        public string Title { get; private set; } = "Debug";
        public string LoggingLevel { get; private set; } = "Logging level:";
        public string ExportSettings { get; private set; } = "Export settings to an ini file";
        public string LoadSettings { get; private set; } = "Load settings from an ini file";
        public string RestoreDefaultSettings { get; private set; } = "Restore default settings";
        public string RestoreDefaultSettingsQuestion { get; private set; } = "Do you want to restore the default settings? All changes will be lost.";
        public string LoadQueuesTitle { get; private set; } = "Load queues";
        public string LoadSpecificQueues { get; private set; } = "Load queues and their printers from an ini file";
        public string Load { get; private set; } = "Load";
    }

    /// <summary>
    /// The debug tab: the logging level, and settings exported to and loaded from ini files.
    /// </summary>
    public class DebugSettingsViewModel : TranslatableViewModelBase<DebugSettingsTranslation>
    {
        private readonly ICurrentSettings<ApplicationSettings> _applicationSettings;

        public DebugSettingsViewModel(ITranslationUpdater translationUpdater, ICurrentSettings<ApplicationSettings> applicationSettings, IIniSettingsAssistant iniSettingsAssistant,
            ICurrentSettingsProvider currentSettingsProvider)
            : base(translationUpdater)
        {
            _applicationSettings = applicationSettings;
            // Restoring or loading settings replaces them; the view shows the new ones.
            currentSettingsProvider.SettingsChanged += (sender, args) => RaisePropertyChanged(nameof(LoggingLevel));
            ExportSettingsCommand = new DelegateCommand(_ => iniSettingsAssistant.SaveIniSettings());
            LoadSettingsCommand = new AsyncCommand(_ => iniSettingsAssistant.LoadIniSettings());
        }

        public IEnumerable<Conversion.Settings.Enums.LoggingLevel> LoggingLevels => Enum.GetValues(typeof(Conversion.Settings.Enums.LoggingLevel)).Cast<Conversion.Settings.Enums.LoggingLevel>();

        public Conversion.Settings.Enums.LoggingLevel LoggingLevel
        {
            get => _applicationSettings.Settings.LoggingLevel;
            set
            {
                _applicationSettings.Settings.LoggingLevel = value;
                RaisePropertyChanged();
            }
        }

        public ICommand ExportSettingsCommand { get; }
        public ICommand LoadSettingsCommand { get; }
    }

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
            _interactionRequest.Raise(interaction, i =>
            {
                if (i.Response == MessageResponse.Yes)
                    RestoreDefaultSettings();
            });
        }

        protected abstract void RestoreDefaultSettings();
    }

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
            LoadCommand = new DelegateCommand(_ => Load(_openFileInteractionHelper.StartOpenFileInteraction(Title, "ini files (*.ini)|*.ini")));
        }

        public abstract string Title { get; }
        public abstract string Description { get; }
        public ICommand LoadCommand { get; }

        protected abstract (IList<ConversionProfile> profiles, IList<PrinterMapping> printerMappings) LoadFromIniFile(string iniFile);

        public void Load(string iniFile)
        {
            if (string.IsNullOrEmpty(iniFile))
                return;
            var (profiles, printerMappings) = LoadFromIniFile(iniFile);
            var added = profiles.Where(p => _profilesProvider.Settings.All(existing => existing.Guid != p.Guid)).ToList();
            foreach (var profile in added)
                _profilesProvider.Settings.Add(profile);
            var mappings = _applicationSettingsProvider.Settings.PrinterMappings;
            foreach (var mapping in printerMappings.Where(m => added.Any(p => p.Guid == m.ProfileGuid) && mappings.All(existing => existing.PrinterName != m.PrinterName)))
                mappings.Add(mapping);
        }
    }
}

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.General
{
    public class GeneralSettingsTranslation : ITranslatable
    {
        public string Title { get; private set; } = "General";
        public string Language { get; private set; } = "Language:";
        public string UpdateInterval { get; private set; } = "Check for updates:";
    }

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
            currentSettingsProvider.SettingsChanged += (sender, args) =>
            {
                RaisePropertyChanged(nameof(CurrentLanguage));
                RaisePropertyChanged(nameof(UpdateInterval));
            };
            Languages = languageProvider.GetAvailableLanguages().ToList();
        }

        public IList<Language> Languages { get; }

        public string CurrentLanguage
        {
            get => _applicationSettings.Settings.Language;
            set
            {
                _applicationSettings.Settings.Language = value;
                RaisePropertyChanged();
            }
        }

        public IEnumerable<Conversion.Settings.Enums.UpdateInterval> UpdateIntervals => Enum.GetValues(typeof(Conversion.Settings.Enums.UpdateInterval)).Cast<Conversion.Settings.Enums.UpdateInterval>();

        public Conversion.Settings.Enums.UpdateInterval UpdateInterval
        {
            get => _applicationSettings.Settings.UpdateInterval;
            set
            {
                _applicationSettings.Settings.UpdateInterval = value;
                RaisePropertyChanged();
            }
        }
    }
}

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.UsageStatisticsSettings
{
    public class UsageStatisticsTranslation : ITranslatable
    {
        public string EnableUsageStatistics { get; private set; } = "Send anonymous usage statistics";
    }

    public class UsageStatisticsViewModel : TranslatableViewModelBase<UsageStatisticsTranslation>
    {
        private readonly ICurrentSettings<UsageStatistics> _usageStatistics;

        public UsageStatisticsViewModel(ITranslationUpdater translationUpdater, ICurrentSettings<UsageStatistics> usageStatistics, ICurrentSettingsProvider currentSettingsProvider) : base(translationUpdater)
        {
            _usageStatistics = usageStatistics;
            currentSettingsProvider.SettingsChanged += (sender, args) => RaisePropertyChanged(nameof(Enable));
        }

        public bool Enable
        {
            get => _usageStatistics.Settings.Enable;
            set
            {
                _usageStatistics.Settings.Enable = value;
                RaisePropertyChanged();
            }
        }
    }
}

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.TitleReplacementSettings
{
    public class TitleReplacementsTranslation : ITranslatable
    {
        public string Title { get; private set; } = "Title";
        public string Add { get; private set; } = "Add";
        public string Remove { get; private set; } = "Remove";
        public string Type { get; private set; } = "Type";
        public string Search { get; private set; } = "Search";
        public string Replace { get; private set; } = "Replace";
    }

    /// <summary>
    /// The title replacements: added, edited in the list and removed.
    /// </summary>
    public class TitleReplacementsViewModel : TranslatableViewModelBase<TitleReplacementsTranslation>
    {
        private readonly ICurrentSettings<ObservableCollection<TitleReplacement>> _titleReplacements;

        public TitleReplacementsViewModel(ITranslationUpdater translationUpdater, ICurrentSettings<ObservableCollection<TitleReplacement>> titleReplacements,
            ICurrentSettingsProvider currentSettingsProvider) : base(translationUpdater)
        {
            _titleReplacements = titleReplacements;
            currentSettingsProvider.SettingsChanged += (sender, args) => RaisePropertyChanged(nameof(TitleReplacements));
            AddCommand = new DelegateCommand(_ => TitleReplacements.Add(new TitleReplacement()));
            RemoveCommand = new DelegateCommand(r => TitleReplacements.Remove((TitleReplacement)r), r => r is TitleReplacement);
        }

        public ObservableCollection<TitleReplacement> TitleReplacements => _titleReplacements.Settings;
        public ICommand AddCommand { get; }
        public ICommand RemoveCommand { get; }
    }
}

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.License
{
    using taldario.LicenseValidator.Interface;

    public class LicenseSettingsTranslation : ITranslatable
    {
        public string Title { get; private set; } = "License";
        public string LicenseKey { get; private set; } = "License key:";
        public string Activate { get; private set; } = "Activate";
        public string NoValidLicense { get; private set; } = "There is no valid license.";
        public string ValidLicense { get; private set; } = "The license is valid.";
    }

    /// <summary>
    /// The licence: its state, and activation with a key through the licence checker.
    /// </summary>
    public class LicenseSettingsViewModel : TranslatableViewModelBase<LicenseSettingsTranslation>
    {
        private readonly ILicenseChecker _licenseChecker;

        public LicenseSettingsViewModel(ITranslationUpdater translationUpdater, ILicenseChecker licenseChecker) : base(translationUpdater)
        {
            _licenseChecker = licenseChecker;
            ActivateCommand = new DelegateCommand(_ =>
            {
                _licenseChecker.ActivateWithKey(LicenseKey);
                RaisePropertyChanged(nameof(LicenseState));
            });
        }

        public string LicenseKey { get; set; } = "";

        public string LicenseState => _licenseChecker.GetSavedActivation().Exists(a => a.IsLicenseStillValid()) ? Translation.ValidLicense : Translation.NoValidLicense;

        public ICommand ActivateCommand { get; }
    }
}
