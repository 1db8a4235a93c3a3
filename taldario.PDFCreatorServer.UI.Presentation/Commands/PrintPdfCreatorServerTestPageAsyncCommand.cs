/*
 * Prints a test page for the currently selected profile when the UI invokes this command.
 * ExecuteAsync reads from the command parameter whether to open the output directory afterwards.
 * It then runs the test page helper on a thread-pool task. Any exception from parsing or printing
 * becomes an error message raised through the interaction request.
 */
using taldario.Obsidian;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Interactions.Enums;
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreator.UI.Presentation.Commands;
using taldario.PDFCreator.Core.Controller;
using taldario.PDFCreator.UI.Presentation.Helper.TestPage;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;
using taldario.Obsidian.Trigger;
using System;
using System.Threading.Tasks;


namespace taldario.PDFCreatorServer.UI.Presentation.Commands
{
    public class PrintPdfCreatorServerTestPageAsyncCommand : TranslatableAsyncCommandBase<PrintPdfCreatorServerTestPageTranslation>, IPrintTestPageAsyncCommand
    {
        private readonly IInteractionRequest _request;
        private readonly ITestPageHelper _testPageHelper;
        private readonly ICurrentSettingsProvider _currentSettingsProvider;

        public PrintPdfCreatorServerTestPageAsyncCommand(IInteractionRequest interactionRequest,
            ITestPageHelper testPageHelper, ICurrentSettingsProvider currentSettingsProvider, ITranslationUpdater transUpdater) : base(transUpdater)
        {
            _request = interactionRequest;
            _testPageHelper = testPageHelper;
            _currentSettingsProvider = currentSettingsProvider;
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override async Task ExecuteAsync(object parameter)
        {
            try
            {
                // The parameter must be the string "true" or "false". A null or other value makes
                // bool.Parse throw, which ends up in the catch below.
                var openDir = bool.Parse(parameter as string ?? string.Empty);

                // Creating and printing runs off the UI thread, and awaiting it rethrows any
                // exception here, so the catch also covers printing failures.
                await Task.Run(
                    () =>
                        _testPageHelper.CreateAndPrintTestPage(_currentSettingsProvider.SelectedProfile, openDir));
            }
            catch (Exception)
            {
                // Every exception type gets the same invalid-queue message.
                var interaction = new MessageInteraction(
                    Translation.InvalidQueueErrorDesc,
                    Translation.InvalidQueueErrorTitle, MessageOptions.OK, MessageIcon.Error);
                _request.Raise(interaction);
            }
        }
    }
}
