/*
 * Auto-save settings: disabled by default, with ExistingFileBehaviour starting at AppendIndex.
 */
using taldario.PDFCreator.Conversion.Settings.Enums;

namespace taldario.PDFCreator.Conversion.Settings
{
    public class AutoSave : SettingsBase
    {
        public bool Enabled { get; set; }
        public AutoSaveExistingFileBehaviour ExistingFileBehaviour { get; set; } = AutoSaveExistingFileBehaviour.AppendIndex;
    }
}
