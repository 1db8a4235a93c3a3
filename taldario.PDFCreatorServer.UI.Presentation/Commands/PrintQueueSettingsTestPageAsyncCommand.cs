/*
 * Prints a test page with the queue settings of the currently selected profile, runs the print on
 * a worker thread, and turns any failure into an error message for the user. The translation class
 * supplies the default title and text for that message.
 */
using System;
using System.Threading.Tasks;
using taldario.Obsidian.Trigger;
using taldario.PDFCreator.Conversion.Jobs.Jobs;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Interactions.Enums;
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreator.UI.Presentation.Commands;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;
using taldario.PDFCreatorServer.UI.Presentation.Helper;
using Translatable;


namespace taldario.PDFCreatorServer.UI.Presentation.Commands
{
    public class PrintQueueSettingsTestPageAsyncCommand : TranslatableAsyncCommandBase<PrintPdfCreatorServerTestpageTranslation>, IPrintTestPageAsyncCommand
    {
        private readonly IInteractionRequest _request;
        private readonly IServerTestPageHelper _testPageHelper;
        private readonly ICurrentSettingsProvider _currentSettingsProvider;

        public PrintQueueSettingsTestPageAsyncCommand(IInteractionRequest interactionRequest,
            IServerTestPageHelper testPageHelper, ICurrentSettingsProvider currentSettingsProvider,
            ITranslationUpdater transUpdater) : base(transUpdater)
        {
            _request = interactionRequest;
            _testPageHelper = testPageHelper;
            _currentSettingsProvider = currentSettingsProvider;
        }

        /// <summary>
        /// Always enabled: a failed print is reported only as a message after the attempt.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override async Task ExecuteAsync(object parameter)
        {
            try
            {
                // Task.Run moves the print call off the calling thread. Awaiting it rethrows any
                // exception from the helper here, so the catch below handles it.
                await Task.Run(() => _testPageHelper.PrintQueueSettingsTestPage(_currentSettingsProvider.SelectedProfile));
            }
            catch (Exception)
            {
                // Every exception type gets the same invalid-queue message, and the exception
                // itself is discarded, so ExecuteAsync completes normally.
                MessageInteraction interaction = new MessageInteraction(Translation.InvalidQueueErrorDesc, Translation.InvalidQueueErrorTitle, MessageOptions.OK, MessageIcon.Error);
                _request.Raise(interaction);
            }
        }
    }

    /// <summary>
    /// The initial property values are the texts that ExecuteAsync shows when no translation
    /// replaces them.
    /// </summary>
    public class PrintPdfCreatorServerTestpageTranslation : ITranslatable
    {
        public string InvalidQueueErrorDesc { get; private set; } = "Print failed because of invalid settings in queue.";
        public string InvalidQueueErrorTitle { get; private set; } = "Invalid Settings In Queue";
    }
}
