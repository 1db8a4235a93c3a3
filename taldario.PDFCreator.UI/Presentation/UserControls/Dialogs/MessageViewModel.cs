/*
 * Shows a MessageInteraction and turns its Buttons option into the list of responses the view
 * offers as buttons. Pressing a button passes its MessageResponse as the command parameter. That
 * response is stored on the interaction, and then the interaction is finished.
 */
using System.Collections.Generic;
using System.Windows.Input;
using taldario.Obsidian;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Interactions.Enums;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Dialogs
{
    /// <summary>
    /// A message: the buttons its options name; the one pressed is its response.
    /// </summary>
    public class MessageViewModel : OverlayViewModelBase<MessageInteraction, DialogTranslation>
    {
        public MessageViewModel(ITranslationUpdater translationUpdater) : base(translationUpdater)
        {
            RespondCommand = new DelegateCommand(response =>
            {
                // The parameter is unboxed to MessageResponse, so a null parameter makes this cast
                // throw.
                Interaction.Response = (MessageResponse)response;
                FinishInteraction();
            });
        }

        public override string Title => Interaction?.Title;
        public ICommand RespondCommand { get; }

        public IEnumerable<MessageResponse> Responses
        {
            get
            {
                // A null interaction and any option not listed here fall to the default, which is
                // a single OK response.
                switch (Interaction?.Buttons)
                {
                    // The array order is the order the responses are listed, for example Yes, No,
                    // Cancel.
                    case MessageOptions.OKCancel: return new[] { MessageResponse.OK, MessageResponse.Cancel };
                    case MessageOptions.YesNo: return new[] { MessageResponse.Yes, MessageResponse.No };
                    case MessageOptions.YesNoCancel: return new[] { MessageResponse.Yes, MessageResponse.No, MessageResponse.Cancel };
                    default: return new[] { MessageResponse.OK };
                }
            }
        }

        /// <summary>
        /// Both Title and Responses are read from the interaction, so both are re-raised when it is
        /// replaced.
        /// </summary>
        protected override void HandleInteractionObjectChanged()
        {
            RaisePropertyChanged(nameof(Title));
            RaisePropertyChanged(nameof(Responses));
        }
    }
}
