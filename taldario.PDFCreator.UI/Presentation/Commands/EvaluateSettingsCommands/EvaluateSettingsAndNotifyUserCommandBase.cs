/*
 * A command that checks settings, may ask the user about the result, and reports through IsDone
 * when it finishes. Derived classes evaluate the settings and choose the dialog. They also handle
 * the answer and raise IsDone themselves through RaiseIsDone. Execute runs
 * EvaluateRelevantSettings, then DetermineInteraction; a null interaction means success with no
 * dialog.
 */
using System;
using taldario.Obsidian.Trigger;
using taldario.PDFCreator.Core.Services.Macros;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.NavigationChecks;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;

namespace taldario.PDFCreator.UI.Presentation.Commands.EvaluateSettingsCommands
{
    /// <summary>
    /// Checks the settings, asks the user when the result needs it and tells when it is done.
    /// </summary>
    public abstract class EvaluateSettingsAndNotifyUserCommandBase : TranslatableCommandBase<EvaluateSettingsAndNotifyUserTranslation>, IWaitableCommand
    {
        private readonly IInteractionRequest _interactionRequest;

        protected EvaluateSettingsAndNotifyUserCommandBase(IInteractionRequest interactionRequest, ITranslationUpdater translationUpdater) : base(translationUpdater)
        {
            _interactionRequest = interactionRequest;
        }

        /// <summary>
        /// Raised with Success directly when there is nothing to ask. After a dialog it is raised
        /// only when the derived class calls RaiseIsDone.
        /// </summary>
        public event EventHandler<MacroCommandIsDoneEventArgs> IsDone;

        public override bool CanExecute(object parameter) => true;

        public override void Execute(object parameter)
        {
            var interaction = DetermineInteraction(EvaluateRelevantSettings());
            if (interaction == null)
            {
                RaiseIsDone(ResponseStatus.Success);
                return;
            }
            // Hands the interaction to the request with ResolveInteractionResult as the callback,
            // which receives the same interaction with the user's Response.
            _interactionRequest.Raise(interaction, ResolveInteractionResult);
        }

        protected abstract SettingsCheckResult EvaluateRelevantSettings();
        protected abstract MessageInteraction DetermineInteraction(SettingsCheckResult result);
        protected abstract void ResolveInteractionResult(MessageInteraction interactionResult);

        /// <summary>
        /// With no subscribers nothing happens.
        /// </summary>
        protected void RaiseIsDone(ResponseStatus status) => IsDone?.Invoke(this, new MacroCommandIsDoneEventArgs(status));
    }
}
