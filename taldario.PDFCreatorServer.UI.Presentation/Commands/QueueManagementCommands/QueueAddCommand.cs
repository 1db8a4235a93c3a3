/*
 * Creates a new queue as a copy of the selected profile and asks the user to name it. Execute
 * prepares the copy with a unique name, a fresh Guid and a target directory, then raises an input
 * dialog. AddQueueCallback adds the queue to the profile list and selects it. It also installs a
 * printer for the queue and maps that printer to the queue's Guid. IsDone then reports the outcome
 * to whoever waits on the command.
 */
using taldario.Obsidian;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Printing.Printer;
using taldario.PDFCreator.Core.Services.Macros;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreator.UI.Presentation.Assistants;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.Obsidian.Trigger;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace taldario.PDFCreatorServer.UI.Presentation.Commands.QueueManagementCommands
{
    public class QueueAddCommand : QueueCommandBase, IWaitableCommand
    {
        private readonly IInteractionRequest _interactionRequest;
        private readonly ICurrentSettings<ObservableCollection<PrinterMapping>> _printerMappings;
        private readonly ICurrentSettingsProvider _currentSettingsProvider;
        private readonly IPrinterHelper _printerHelper;
        private readonly IUacAssistant _uacAssistant;

        public QueueAddCommand(IInteractionRequest interactionRequest,
            ICurrentSettings<ObservableCollection<ConversionProfile>> profilesProvider,
            ICurrentSettings<ObservableCollection<PrinterMapping>> printerMappings,
            ICurrentSettingsProvider currentSettingsProvider,
            ITranslationUpdater translationUpdater,
            IPrinterHelper printerHelper, IUacAssistant uacAssistant) :
                base(currentSettingsProvider, profilesProvider, translationUpdater)
        {
            _interactionRequest = interactionRequest;
            _printerMappings = printerMappings;
            _currentSettingsProvider = currentSettingsProvider;
            _printerHelper = printerHelper;
            _uacAssistant = uacAssistant;
        }

        /// <summary>
        /// Carries the prepared copy from Execute to AddQueueCallback, so the callback only works
        /// after Execute has set it.
        /// </summary>
        private ConversionProfile _newQueue;

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // When no profile is selected, the method returns before any dialog is raised, and
            // IsDone is not raised either.
            _newQueue = _currentSettingsProvider.SelectedProfile?.Copy();
            if (_newQueue == null) return;

            var proposedQueueName = GetProposedQueueName("PDFCreator Server");

            _newQueue.Name = proposedQueueName;

            //Set unique GUID into ConversionProfile
            _newQueue.Guid = Guid.NewGuid().ToString();

            // The folder is built from the proposed name, so it stays the same even if the user
            // types a different name in the dialog.
            if (string.IsNullOrWhiteSpace(_newQueue.TargetDirectory))
                _newQueue.TargetDirectory = SystemInterface.IO.PathSafe.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), proposedQueueName);

            var interaction = new InputInteraction(Translation.AddNewQueue, Translation.QueueNameLabel, QueueNameIsValid);

            interaction.InputText = proposedQueueName;

            _interactionRequest.Raise(interaction, AddQueueCallback);
        }

        /// <summary>
        /// Appends an increasing number until the name is unused. For example, if "PDFCreator
        /// Server" and "PDFCreator Server 2" exist, the result is "PDFCreator Server 3". After
        /// suffix 1000 has been tried, the loop stops and returns that name whether or not it is
        /// taken.
        /// </summary>
        private string GetProposedQueueName(string defaultName)
        {
            var i = 2;
            var queueName = defaultName;

            while (_profilesProvider.Settings.Any(p => p.Name == queueName))
            {
                queueName = defaultName + " " + i;
                i++;

                if (i > 1000) break;
            }

            return queueName;
        }

        /// <summary>
        /// Only a confirmed dialog changes anything. The typed name has already passed
        /// QueueNameIsValid, and it replaces the proposed name after FixQueueSettings has run.
        /// </summary>
        private void AddQueueCallback(InputInteraction interaction)
        {
            if (interaction.Success)
            {
                QueueSettingsFixer.FixQueueSettings(_newQueue);
                _newQueue.Name = interaction.InputText;
                _profilesProvider.Settings.Add(_newQueue);

                _currentSettingsProvider.SelectedProfile = _newQueue;

                // The printer name comes from the final queue name. The mapping then ties that
                // printer to the new Guid.
                var computerPrinterName = _printerHelper.CreateValidPrinterName(_newQueue.Name);
                _uacAssistant.AddPrinter(computerPrinterName, true);

                _printerMappings.Settings.Add(new PrinterMapping(computerPrinterName, _newQueue.Guid));
            }

            // Cancel is reported when the user dismisses the dialog, so waiters finish in both
            // cases.
            var responseStatus = interaction.Success ? ResponseStatus.Success : ResponseStatus.Cancel;

            IsDone?.Invoke(this, new MacroCommandIsDoneEventArgs(responseStatus));
        }

        public event EventHandler<MacroCommandIsDoneEventArgs> IsDone;
    }
}
