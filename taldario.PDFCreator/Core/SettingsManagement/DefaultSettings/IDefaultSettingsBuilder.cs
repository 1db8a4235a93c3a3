using taldario.PDFCreator.Conversion.Settings;

namespace taldario.PDFCreator.Core.SettingsManagement.DefaultSettings
{
    public interface IDefaultSettingsBuilder
    {
        SettingsBase CreateEmptySettings();
        SettingsBase CreateDefaultSettings(string primaryPrinter, string defaultLanguage);

        /// <summary>
        /// Defaults that keep what the current settings must not lose, such as queues and printers.
        /// </summary>
        SettingsBase CreateDefaultSettings(SettingsBase currentSettings);
    }
}
