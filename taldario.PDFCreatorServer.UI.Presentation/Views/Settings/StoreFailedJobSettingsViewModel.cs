/*
 * Exposes the server's failed-job storage options: a switch and a target folder, both read from
 * and written straight into the current ServerAppSettings. The folder can be picked through a
 * folder-browser interaction. While the view is mounted, the class listens to the settings
 * provider and re-announces both properties when settings change, so the controls follow the new
 * values.
 */
using taldario.Obsidian;
using taldario.Obsidian.Interaction;
using taldario.Obsidian.Interaction.DialogInteractions;
using taldario.PDFCreator.Core.Services;
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;
using taldario.PDFCreatorServer.Service.Settings;
using System;
using System.Windows.Input;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.Settings
{
    public class StoreFailedJobSettingsViewModel : TranslatableViewModelBase<StoreFailedJobTranslation>, IMountable
    {
        private readonly ICurrentSettings<ServerAppSettings> _settings;
        private readonly IInteractionInvoker _interactionInvoker;
        private readonly ICurrentSettingsProvider _currentSettingsProvider;

        public StoreFailedJobSettingsViewModel(ITranslationUpdater translationUpdater, ICurrentSettings<ServerAppSettings> settings, IInteractionInvoker interactionInvoker, ICurrentSettingsProvider currentSettingsProvider) : base(translationUpdater)
        {
            _settings = settings;
            _interactionInvoker = interactionInvoker;
            _currentSettingsProvider = currentSettingsProvider;
            BrowseDocumentsFolderCommand = new DelegateCommand(BrowseDocumentsFolderExecute);
        }

        public ICommand BrowseDocumentsFolderCommand { get; }

        public bool DoesStoreFailedJobs
        {
            get => _settings.Settings.DoesStoreFailedJobs;
            set
            {
                _settings.Settings.DoesStoreFailedJobs = value;
                RaisePropertyChanged();
            }
        }

        public string FailedJobsFolder
        {
            get => _settings.Settings.FailedJobsFolder;
            set
            {
                _settings.Settings.FailedJobsFolder = value;
                RaisePropertyChanged();
            }
        }

        private void BrowseDocumentsFolderExecute(object obj)
        {
            // The dialog opens with the currently set folder already selected.
            var interaction = new FolderBrowserInteraction() { SelectedPath = FailedJobsFolder};
            _interactionInvoker.Invoke(interaction);
            // A cancelled dialog leaves the folder as it was; a chosen path goes through the
            // setter, so the view is notified.
            if (interaction.Success)
                FailedJobsFolder = interaction.SelectedPath;
        }

        /// <summary>
        /// MountView and UnmountView must be paired: each mount adds one more handler, so mounting
        /// twice without unmounting raises every notification twice.
        /// </summary>
        public void MountView()
        {
            _currentSettingsProvider.SettingsChanged += _currentSettingsProvider_SettingsChanged;
        }

        private void _currentSettingsProvider_SettingsChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(nameof(DoesStoreFailedJobs));
            RaisePropertyChanged(nameof(FailedJobsFolder));
        }

        /// <summary>
        /// Detaches the handler, so an unmounted view no longer receives updates.
        /// </summary>
        public void UnmountView()
        {
            _currentSettingsProvider.SettingsChanged -= _currentSettingsProvider_SettingsChanged;
        }
    }
}
