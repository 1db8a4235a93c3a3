using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using taldario.DataStorage;
using taldario.DataStorage.Storage;
using taldario.Obsidian;
using taldario.Obsidian.Interaction;
using taldario.Obsidian.Trigger;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Printing.Printer;
using taldario.PDFCreator.Core.Services.Macros;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Interactions.Enums;
using taldario.PDFCreator.UI.Presentation.Helper;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.NavigationChecks;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;
using Translatable;

namespace taldario.PDFCreator.UI.Interactions.Enums
{
    public enum MessageOptions
    {
        OK,
        OKCancel,
        YesNo,
        YesNoCancel
    }

    public enum MessageIcon
    {
        None,
        Info,
        Information,
        Exclamation,
        Question,
        Warning,
        Error,
        PDFCreator
    }

    public enum MessageResponse
    {
        OK,
        Cancel,
        Yes,
        No
    }
}

namespace taldario.PDFCreator.UI.Interactions
{
    /// <summary>
    /// A message with buttons; Response is the button the user chose.
    /// </summary>
    public class MessageInteraction : IInteraction
    {
        public MessageInteraction(string text, string title, MessageOptions buttons, MessageIcon icon, ActionResultDict actionResultDict = null, string secondText = null)
        {
            Text = text;
            Title = title;
            Buttons = buttons;
            Icon = icon;
            ActionResultDict = actionResultDict;
            SecondText = secondText;
        }

        public string Text { get; }
        public string Title { get; }
        public MessageOptions Buttons { get; }
        public MessageIcon Icon { get; }
        public ActionResultDict ActionResultDict { get; }
        public string SecondText { get; }
        public MessageResponse Response { get; set; } = MessageResponse.Cancel;
    }

    public class InputValidation
    {
        public InputValidation(bool isValid, string message = null)
        {
            IsValid = isValid;
            Message = message;
        }

        public bool IsValid { get; }
        public string Message { get; }
    }

    /// <summary>
    /// Asks for a text; Success is set when the user confirms a valid one.
    /// </summary>
    public class InputInteraction : IInteraction
    {
        public InputInteraction(string title, string questionText, Func<string, InputValidation> isValidInput = null)
        {
            Title = title;
            QuestionText = questionText;
            IsValidInput = isValidInput ?? (s => new InputValidation(true));
        }

        public string Title { get; }
        public string QuestionText { get; }
        public Func<string, InputValidation> IsValidInput { get; }
        public string InputText { get; set; } = "";
        public bool Success { get; set; }
    }
}

namespace taldario.PDFCreator.UI.Presentation.NavigationChecks
{
    public class SettingsCheckResult
    {
        public SettingsCheckResult(ActionResultDict result, bool settingsHaveChanged)
        {
            Result = result;
            SettingsHaveChanged = settingsHaveChanged;
        }

        public ActionResultDict Result { get; }
        public bool SettingsHaveChanged { get; }
    }

    /// <summary>
    /// Checks the settings before the user leaves a tab.
    /// </summary>
    public interface ITabSwitchSettingsCheck
    {
        SettingsCheckResult CheckAllSettings();
    }

    /// <summary>
    /// Every queue needs a target folder and a file name template; the result also tells whether
    /// the settings differ from the saved ones.
    /// </summary>
    public class TabSwitchSettingsCheck : ITabSwitchSettingsCheck
    {
        private readonly ICurrentSettingsProvider _currentSettingsProvider;
        private readonly ISettingsChanged _settingsChanged;

        public TabSwitchSettingsCheck(ICurrentSettingsProvider currentSettingsProvider, ISettingsChanged settingsChanged)
        {
            _currentSettingsProvider = currentSettingsProvider;
            _settingsChanged = settingsChanged;
        }

        public SettingsCheckResult CheckAllSettings()
        {
            var result = new ActionResultDict();
            foreach (var profile in _currentSettingsProvider.Profiles)
            {
                var actionResult = new ActionResult();
                if (string.IsNullOrWhiteSpace(profile.TargetDirectory))
                    actionResult.Add((int)ProfileErrorCode.NoTargetDirectory);
                if (string.IsNullOrWhiteSpace(profile.FileNameTemplate))
                    actionResult.Add((int)ProfileErrorCode.NoFileNameTemplate);
                result[profile.Name] = actionResult;
            }
            return new SettingsCheckResult(result, _settingsChanged.HaveChanged());
        }
    }

    public enum ProfileErrorCode
    {
        NoTargetDirectory = 12100,
        NoFileNameTemplate = 12101
    }
}

namespace taldario.PDFCreator.UI.Presentation.Commands.EvaluateSettingsCommands
{
    public class EvaluateSettingsAndNotifyUserTranslation : ITranslatable
    {
        public string Settings { get; private set; } = "Settings";
        public string Error { get; private set; } = "Error";
        public string UnsavedChanges { get; private set; } = "You have unsaved changes.";
        public string SavingRequired { get; private set; } = "The settings must be saved to continue.";
        public string WantToSave { get; private set; } = "Do you want to save them?";
        public string WantToSaveAnyway { get; private set; } = "Do you want to save them anyway?";
        public string InvalidSettings { get; private set; } = "The settings are not valid.";
        public string InvalidSettingsWithUnsavedChanges { get; private set; } = "The settings are not valid and have unsaved changes.";
        public string WantToProceedAnyway { get; private set; } = "Do you want to go on anyway?";
        public string NoPrinterMapping { get; private set; } = "No queue has a printer. Please add a printer to a queue.";
    }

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
            _interactionRequest.Raise(interaction, ResolveInteractionResult);
        }

        protected abstract SettingsCheckResult EvaluateRelevantSettings();
        protected abstract MessageInteraction DetermineInteraction(SettingsCheckResult result);
        protected abstract void ResolveInteractionResult(MessageInteraction interactionResult);

        protected void RaiseIsDone(ResponseStatus status) => IsDone?.Invoke(this, new MacroCommandIsDoneEventArgs(status));
    }
}

namespace taldario.PDFCreator.UI.Presentation.Assistants
{
    public interface IPrinterAssistant
    {
        Task<string> AddPrinter();
        Task<string> RenamePrinter(string printerName);
        Task<bool> DeletePrinter(string printerName, int numPrinters);
    }

    public class PrinterAssistantTranslation : ITranslatable
    {
        public string AddPrinterTitle { get; private set; } = "Add printer";
        public string RenamePrinterTitle { get; private set; } = "Rename printer";
        public string DeletePrinterTitle { get; private set; } = "Delete printer";
        public string PrinterName { get; private set; } = "Printer name:";
        public string InvalidPrinterName { get; private set; } = "The name is empty or a printer with this name already exists.";
        public string DontDeleteLastPrinter { get; private set; } = "The last printer cannot be deleted.";
        private string AskDeletePrinter { get; set; } = "Do you want to delete the printer '{0}'?";
        public string FormatAskDeletePrinter(string printerName) => string.Format(AskDeletePrinter, printerName);
    }

    /// <summary>
    /// Asks the user for printer names and adds, renames and deletes printers through the UAC
    /// assistant. A printer name must not be taken by an installed printer.
    /// </summary>
    public class PrinterAssistant : IPrinterAssistant
    {
        private readonly IInteractionRequest _interactionRequest;
        private readonly IUacAssistant _uacAssistant;
        private readonly IPrinterHelper _printerHelper;
        private PrinterAssistantTranslation _translation = new PrinterAssistantTranslation();

        public PrinterAssistant(IInteractionRequest interactionRequest, IUacAssistant uacAssistant, IPrinterHelper printerHelper, ITranslationUpdater translationUpdater)
        {
            _interactionRequest = interactionRequest;
            _uacAssistant = uacAssistant;
            _printerHelper = printerHelper;
            translationUpdater.RegisterAndSetTranslation(f => _translation = f.UpdateOrCreateTranslation(_translation));
        }

        private InputValidation IsValidPrinterName(string printerName)
        {
            var isValid = !string.IsNullOrWhiteSpace(printerName) && !_printerHelper.GetPDFCreatorPrinters().Contains(printerName);
            return new InputValidation(isValid, isValid ? null : _translation.InvalidPrinterName);
        }

        private async Task<string> AskPrinterName(string title, string proposedName)
        {
            var interaction = new InputInteraction(title, _translation.PrinterName, IsValidPrinterName) { InputText = proposedName };
            await _interactionRequest.RaiseAsync(interaction);
            return interaction.Success ? interaction.InputText : null;
        }

        public async Task<string> AddPrinter()
        {
            var printerName = await AskPrinterName(_translation.AddPrinterTitle, _printerHelper.CreateValidPrinterName("PDFCreator Server"));
            if (printerName == null || !_uacAssistant.AddPrinter(printerName, true))
                return null;
            return printerName;
        }

        public async Task<string> RenamePrinter(string printerName)
        {
            var newName = await AskPrinterName(_translation.RenamePrinterTitle, printerName);
            if (newName == null || newName == printerName || !_uacAssistant.RenamePrinter(printerName, newName))
                return null;
            return newName;
        }

        public async Task<bool> DeletePrinter(string printerName, int numPrinters)
        {
            if (numPrinters < 2)
            {
                await _interactionRequest.RaiseAsync(new MessageInteraction(_translation.DontDeleteLastPrinter, _translation.DeletePrinterTitle, MessageOptions.OK, MessageIcon.Error));
                return false;
            }
            var interaction = new MessageInteraction(_translation.FormatAskDeletePrinter(printerName), _translation.DeletePrinterTitle, MessageOptions.YesNo, MessageIcon.Question);
            await _interactionRequest.RaiseAsync(interaction);
            return interaction.Response == MessageResponse.Yes && _uacAssistant.DeletePrinter(printerName);
        }
    }

    public interface IIniSettingsAssistant
    {
        Task<bool> LoadIniSettings();
        bool SaveIniSettings();
    }

    public class IniSettingsTranslation : ITranslatable
    {
        public string InvalidSettingsTitle { get; private set; } = "Invalid settings";
        public string InvalidSettings { get; private set; } = "The file does not hold valid settings.";
        public string MissingPrintersTitle { get; private set; } = "Missing printers";
        private string MissingPrinters { get; set; } = "These printers of the settings are not installed: {0}. Do you want to add them?";
        public string FormatMissingPrinters(IEnumerable<string> printers) => string.Format(MissingPrinters, string.Join(", ", printers));
    }

    /// <summary>
    /// Loads settings from an ini file and saves the current settings into one.
    /// </summary>
    public abstract class IniSettingsAssistantBase : IIniSettingsAssistant
    {
        private readonly IPrinterProvider _printerProvider;
        private readonly IUacAssistant _uacAssistant;
        private readonly IInteractionRequest _interactionRequest;
        private readonly IDataStorageFactory _dataStorageFactory;
        private IniSettingsTranslation _translation = new IniSettingsTranslation();

        protected IniSettingsAssistantBase(IPrinterProvider printerProvider, IUacAssistant uacAssistant, IInteractionInvoker interactionInvoker,
            IInteractionRequest interactionRequest, IDataStorageFactory dataStorageFactory, ITranslationUpdater translationUpdater)
        {
            _printerProvider = printerProvider;
            _uacAssistant = uacAssistant;
            _interactionRequest = interactionRequest;
            _dataStorageFactory = dataStorageFactory;
            translationUpdater.RegisterAndSetTranslation(f => _translation = f.UpdateOrCreateTranslation(_translation));
        }

        protected abstract string ProductName { get; }
        protected abstract Task<bool> DoLoadIniSettings(string fileName);
        protected abstract ISettings GetSettingsCopy();

        private string Filter => ProductName + " settings (*.ini)|*.ini";

        public async Task<bool> LoadIniSettings()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = Filter };
            if (dialog.ShowDialog() != true)
                return false;
            return await DoLoadIniSettings(dialog.FileName);
        }

        public bool SaveIniSettings()
        {
            var dialog = new Microsoft.Win32.SaveFileDialog { Filter = Filter, FileName = ProductName + ".ini" };
            if (dialog.ShowDialog() != true)
                return false;
            GetSettingsCopy().SaveData(_dataStorageFactory.BuildIniStorage(dialog.FileName));
            return true;
        }

        protected Task DisplayInvalidSettingsWarning()
        {
            return _interactionRequest.RaiseAsync(new MessageInteraction(_translation.InvalidSettings, _translation.InvalidSettingsTitle, MessageOptions.OK, MessageIcon.Warning));
        }

        /// <summary>
        /// Printers of the mappings that are not installed are added when the user agrees;
        /// otherwise their mappings are dropped.
        /// </summary>
        protected async Task SyncPrinterMappingWithInstalledPrintersQuery(IList<PrinterMapping> printerMappings)
        {
            var installed = _printerProvider.GetPDFCreatorPrinters();
            var missing = printerMappings.Select(m => m.PrinterName).Where(p => !installed.Contains(p)).Distinct().ToArray();
            if (missing.Length == 0)
                return;
            var interaction = new MessageInteraction(_translation.FormatMissingPrinters(missing), _translation.MissingPrintersTitle, MessageOptions.YesNo, MessageIcon.Question);
            await _interactionRequest.RaiseAsync(interaction);
            if (interaction.Response == MessageResponse.Yes && _uacAssistant.AddPrinters(missing, true))
                return;
            foreach (var mapping in printerMappings.Where(m => missing.Contains(m.PrinterName)).ToList())
                printerMappings.Remove(mapping);
        }
    }
}
