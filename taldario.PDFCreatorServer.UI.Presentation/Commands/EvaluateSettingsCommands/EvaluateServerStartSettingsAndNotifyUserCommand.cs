/*
 * Checks every setting through the tab switch check and turns the outcome into a message for the
 * user. Two flags drive the choice: whether the settings have unsaved changes and whether the
 * check failed. The four combinations give no message, a save question, an invalid-settings
 * warning, or a warning that also asks about saving. The user's answer becomes Success only for
 * Yes and Cancel for every other response.
 */
using System;
using taldario.Obsidian.Trigger;
using taldario.PDFCreator.Core.Services.Macros;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Interactions.Enums;
using taldario.PDFCreator.UI.Presentation.Commands.EvaluateSettingsCommands;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.NavigationChecks;

namespace taldario.PDFCreatorServer.UI.Presentation.Commands.EvaluateSettingsCommands
{
    public class EvaluateServerStartSettingsAndNotifyUserCommand : EvaluateSettingsAndNotifyUserCommandBase
    {
        private readonly ITabSwitchSettingsCheck _tabSwitchSettingsCheck;

        public EvaluateServerStartSettingsAndNotifyUserCommand(
            IInteractionRequest interactionRequest, ITranslationUpdater translationUpdater,
            ITabSwitchSettingsCheck tabSwitchSettingsCheck)
            : base(interactionRequest, translationUpdater)
        {
            _tabSwitchSettingsCheck = tabSwitchSettingsCheck;
        }

        protected override SettingsCheckResult EvaluateRelevantSettings()
        {
            return _tabSwitchSettingsCheck.CheckAllSettings();
        }

        /// <summary>
        /// Example: with unsaved changes and a passing check, the second branch returns a Yes/No
        /// question about saving. With no changes and a failing check, the third branch returns a
        /// warning that asks whether to proceed anyway.
        /// </summary>
        protected override MessageInteraction DetermineInteraction(SettingsCheckResult result)
        {
            // The check fails when any action result reports an error.
            var checkFailed = !result.Result;
            var settingsHaveChanged = result.SettingsHaveChanged;

            // With nothing changed and everything valid there is nothing to ask, so no interaction
            // is returned.
            if (!settingsHaveChanged && !checkFailed)
                return null;

            if (settingsHaveChanged && !checkFailed)
            {
                var title = Translation.Settings;
                var message = Translation.UnsavedChanges + Environment.NewLine +
                              Translation.SavingRequired + Environment.NewLine +
                              Translation.WantToSave;

                var options = MessageOptions.YesNo;

                return new MessageInteraction(message, title, options, MessageIcon.Question);
            }

            if (!settingsHaveChanged && checkFailed)
            {
                var title = Translation.Settings;
                var message = Translation.InvalidSettings;

                var options = MessageOptions.YesNo;

                var continueAnyway = Translation.WantToProceedAnyway;
                // The warning variants also pass result.Result and an extra prompt, unlike the
                // plain save question.
                return new MessageInteraction(message, title, options, MessageIcon.Warning, result.Result,
                    continueAnyway);
            }

            if (settingsHaveChanged && checkFailed)
            {
                var title = Translation.Settings;
                var message = Translation.InvalidSettingsWithUnsavedChanges;

                var options = MessageOptions.YesNo;

                // Because the changes must still be saved, the prompt asks about saving anyway
                // rather than merely proceeding.
                var continueAnyway = Translation.SavingRequired + Environment.NewLine + Translation.WantToSaveAnyway;

                return new MessageInteraction(message, title, options, MessageIcon.Warning,
                    result.Result, continueAnyway);
            }

            // The four branches above cover every combination of the two flags, so this line is
            // not reached.
            return null;
        }

        protected override void ResolveInteractionResult(MessageInteraction interactionResult)
        {
            switch (interactionResult.Response)
            {
                // Only Yes counts as agreement. No, or any other response, ends the command as
                // Cancel.
                case MessageResponse.Yes:
                    RaiseIsDone(ResponseStatus.Success);
                    break;
                default:
                    RaiseIsDone(ResponseStatus.Cancel);
                    break;
            }
        }
    }
}
