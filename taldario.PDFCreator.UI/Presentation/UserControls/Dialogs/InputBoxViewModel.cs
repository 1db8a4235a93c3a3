/*
 * Backs an input dialog with an InputInteraction. Text edits go straight into the interaction, and
 * its IsValidInput decides both the message shown and whether OK can run. OK and Cancel record
 * success on the interaction and then finish it.
 */
using System.Windows.Input;
using taldario.Obsidian;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Dialogs
{
    /// <summary>
    /// Asks for a text; OK is possible while the text is valid.
    /// </summary>
    public class InputBoxViewModel : OverlayViewModelBase<InputInteraction, DialogTranslation>
    {
        public InputBoxViewModel(ITranslationUpdater translationUpdater) : base(translationUpdater)
        {
            // CanExecute is false while no interaction is set, so OK stays disabled until one
            // arrives, and IsValidInput is called again on every query.
            OkCommand = new DelegateCommand(_ => Close(true), _ => Interaction != null && Interaction.IsValidInput(InputText).IsValid);
            CancelCommand = new DelegateCommand(_ => Close(false));
        }

        public override string Title => Interaction?.Title;
        public DelegateCommand OkCommand { get; }
        public ICommand CancelCommand { get; }
        public string ValidationMessage => Interaction?.IsValidInput(InputText).Message;

        public string InputText
        {
            get => Interaction?.InputText;
            set
            {
                // Precondition: an interaction must be set, because the getter tolerates null but
                // the setter does not.
                Interaction.InputText = value;
                // Validation depends on the text, so the message and OK's enabled state are
                // refreshed after every change.
                RaisePropertyChanged(nameof(ValidationMessage));
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        private void Close(bool success)
        {
            Interaction.Success = success;
            FinishInteraction();
        }

        /// <summary>
        /// Runs when the interaction object changes, and re-raises every property derived from it.
        /// </summary>
        protected override void HandleInteractionObjectChanged()
        {
            RaisePropertyChanged(nameof(Title));
            RaisePropertyChanged(nameof(InputText));
            RaisePropertyChanged(nameof(ValidationMessage));
            OkCommand.RaiseCanExecuteChanged();
        }
    }
}
