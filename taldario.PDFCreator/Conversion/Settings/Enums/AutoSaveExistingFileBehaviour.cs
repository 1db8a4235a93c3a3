/*
 * Choices for an existing file; SettingsBase stores them by name.
 */
namespace taldario.PDFCreator.Conversion.Settings.Enums
{
    public enum AutoSaveExistingFileBehaviour
    {
        AppendIndex,
        Overwrite
    }
}
