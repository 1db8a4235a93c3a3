/*
 * Default English texts for the evaluate-settings commands, used as the translation type of their
 * base command. Settings and Error are titles. The other properties are separate sentences and
 * questions, such as WantToSave and WantToSaveAnyway, with no placeholders to fill.
 */
using Translatable;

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
}
