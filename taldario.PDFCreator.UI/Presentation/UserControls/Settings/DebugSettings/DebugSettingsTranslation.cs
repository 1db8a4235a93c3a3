/*
 * Default English texts for the debug tab, shared with the restore and load-queues actions that
 * use this translation type. They cover titles, button captions and the restore confirmation
 * question. Each property has a private setter and an English default.
 */
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.DebugSettings
{
    public class DebugSettingsTranslation : ITranslatable
    {
        public string Title { get; private set; } = "Debug";
        public string LoggingLevel { get; private set; } = "Logging level:";
        public string ExportSettings { get; private set; } = "Export settings to an ini file";
        public string LoadSettings { get; private set; } = "Load settings from an ini file";
        public string RestoreDefaultSettings { get; private set; } = "Restore default settings";
        /// <summary>
        /// Shown in the yes/no dialog that is raised before the defaults are restored.
        /// </summary>
        public string RestoreDefaultSettingsQuestion { get; private set; } = "Do you want to restore the default settings? All changes will be lost.";
        public string LoadQueuesTitle { get; private set; } = "Load queues";
        public string LoadSpecificQueues { get; private set; } = "Load queues and their printers from an ini file";
        public string Load { get; private set; } = "Load";
    }
}
