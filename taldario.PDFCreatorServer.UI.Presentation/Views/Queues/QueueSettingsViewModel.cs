using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Services;
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.UserControls.Profiles;
using taldario.PDFCreatorServer.UI.Presentation.Commands.QueueManagementCommands;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.Queues
{
    /// <summary>
    /// The queues: the list, the selected queue that the views below edit, and the commands that
    /// add, rename and remove queues.
    /// </summary>
    public class QueueSettingsViewModel : ProfileUserControlViewModel<QueueSettingsTranslation>
    {
        private readonly ICurrentSettings<ObservableCollection<ConversionProfile>> _queues;
        private ObservableCollection<ConversionProfile> _shownQueues;

        public QueueSettingsViewModel(ITranslationUpdater translationUpdater, ISelectedProfileProvider selectedProfileProvider,
            ICurrentSettings<ObservableCollection<ConversionProfile>> queues, ICommandLocator commandLocator, IDispatcher dispatcher)
            : base(translationUpdater, selectedProfileProvider, dispatcher)
        {
            _queues = queues;
            AddQueueCommand = commandLocator.GetCommand<QueueAddCommand>();
            RenameQueueCommand = commandLocator.GetCommand<QueueRenameCommand>();
            RemoveQueueCommand = commandLocator.GetCommand<QueueRemoveCommand>();
        }

        /// <summary>
        /// A new list on each read, so the combo box shows renamed queues once they are announced.
        /// </summary>
        public IList<ConversionProfile> Queues => _queues.Settings.ToList();

        public ConversionProfile SelectedQueue
        {
            get => _selectedProfileProvider.SelectedProfile;
            set
            {
                _selectedProfileProvider.SelectedProfile = value;
                RaisePropertyChanged();
            }
        }

        public bool HasNoQueues => Queues.Count == 0;

        public ICommand AddQueueCommand { get; }
        public ICommand RenameQueueCommand { get; }
        public ICommand RemoveQueueCommand { get; }

        public override void MountView()
        {
            _selectedProfileProvider.SelectedProfileChanged += OnQueuesChanged;
            _selectedProfileProvider.SettingsChanged += OnQueuesChanged;
            OnQueuesChanged();
            base.MountView();
        }

        public override void UnmountView()
        {
            _selectedProfileProvider.SelectedProfileChanged -= OnQueuesChanged;
            _selectedProfileProvider.SettingsChanged -= OnQueuesChanged;
            _shownQueues.CollectionChanged -= OnQueuesChanged;
            base.UnmountView();
        }

        /// <summary>
        /// Follows the queue list of the current settings, which saving, cancelling and restoring
        /// replace, and announces it again after additions, removals, renames and selections; a
        /// removed queue gives way to the first one.
        /// </summary>
        private void OnQueuesChanged(object sender = null, EventArgs args = null)
        {
            if (_shownQueues != null)
                _shownQueues.CollectionChanged -= OnQueuesChanged;
            _shownQueues = _queues.Settings;
            _shownQueues.CollectionChanged += OnQueuesChanged;

            // Selecting raises SelectedProfileChanged, which announces the list again.
            if (_shownQueues.Count > 0 && !_shownQueues.Contains(SelectedQueue))
            {
                SelectedQueue = _shownQueues[0];
                return;
            }
            RaisePropertyChanged(nameof(Queues));
            RaisePropertyChanged(nameof(SelectedQueue));
            RaisePropertyChanged(nameof(HasNoQueues));
        }
    }
}
