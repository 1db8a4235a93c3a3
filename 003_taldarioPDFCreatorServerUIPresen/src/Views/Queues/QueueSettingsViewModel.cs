using System.Collections.ObjectModel;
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

        public QueueSettingsViewModel(ITranslationUpdater translationUpdater, ISelectedProfileProvider selectedProfileProvider,
            ICurrentSettings<ObservableCollection<ConversionProfile>> queues, ICommandLocator commandLocator, IDispatcher dispatcher)
            : base(translationUpdater, selectedProfileProvider, dispatcher)
        {
            _queues = queues;
            AddQueueCommand = commandLocator.GetCommand<QueueAddCommand>();
            RenameQueueCommand = commandLocator.GetCommand<QueueRenameCommand>();
            RemoveQueueCommand = commandLocator.GetCommand<QueueRemoveCommand>();
        }

        public ObservableCollection<ConversionProfile> Queues => _queues.Settings;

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
    }
}
