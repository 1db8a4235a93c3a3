/*
 * Backs the overlay dialog for adding a queue. OK closes the interaction with Success set to true,
 * and Cancel closes it with false. OK is enabled only when the interaction's validator accepts the
 * queue name and a target directory is set. If there is no validator, OK is always enabled.
 */
using System.Windows.Controls;
using System.Windows.Input;
using taldario.Obsidian;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;
using taldario.PDFCreatorServer.UI.Presentation.Interactions;

namespace taldario.PDFCreatorServer.UI.Presentation.Commands.QueueManagementCommands
{
    public class AddQueueInteractionViewModel : OverlayViewModelBase<AddQueueInteraction, QueueManagementTranslation>
    {
        private string _validationMessage;

        public AddQueueInteractionViewModel(ITranslationUpdater translationUpdater) : base(translationUpdater)
        {
            translationUpdater.RegisterAndSetTranslation(this);

            // The can-execute check runs validation and updates ValidationMessage, so each query
            // of OK's state refreshes the message.
            OkCommand = new DelegateCommand(_ => Close(true), CanConfirmTextInput);
        }

        private void Close(bool success)
        {
            Interaction.Success = success;
            FinishInteraction();
        }

        public override string Title => Translation.AddNewQueue;

        public ICommand CancelCommand => new DelegateCommand(_ => Close(false));

        public DelegateCommand OkCommand { get; }

        /// <summary>
        /// A new command is built on every read of this property.
        /// </summary>
        public DelegateCommand<TextChangedEventArgs> TextChangedCommand => new DelegateCommand<TextChangedEventArgs>(OnInputTextChanged);

        private void OnInputTextChanged(TextChangedEventArgs textChangedEventArgs)
        {
            // Without a validator, OK is always enabled, so there is nothing to re-query.
            if(Interaction.IsValidQueueName == null)
                return;

            OkCommand.RaiseCanExecuteChanged();
        }

        public string ValidationMessage
        {
            get { return _validationMessage; }
            set
            {
                _validationMessage = value;
                RaisePropertyChanged(nameof(ValidationMessage));
            }
        }

        private bool CanConfirmTextInput(object o)
        {
            if(Interaction?.IsValidQueueName == null)
                return true;

            // Only the name is validated here. The message is therefore set from the name alone
            // and may report no problem while OK stays disabled for an empty target directory.
            var validationResult = Interaction.IsValidQueueName(Interaction.Queue.Name);
            ValidationMessage = validationResult.Message;

            return (validationResult.IsValid && !string.IsNullOrWhiteSpace(Interaction.Queue.TargetDirectory));
        }

        protected override void HandleInteractionObjectChanged()
        {
            OkCommand.RaiseCanExecuteChanged();
        }
    }
}
