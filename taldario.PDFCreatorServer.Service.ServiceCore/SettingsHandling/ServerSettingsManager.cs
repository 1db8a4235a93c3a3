/*
 * Loads, holds and saves the server settings, pushing every new set into the shared settings
 * provider and the log level. LoadSettings fills an empty language with the best match for the
 * current UI culture before publishing. SaveSettings publishes, persists to the registry, then
 * raises SettingsSaved.
 */
using NLog;
using taldario.PDFCreator.Core.Services.Logging;
using taldario.PDFCreator.Core.Services.Translation;
using taldario.PDFCreatorServer.Service.Settings;
using System;

namespace taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling
{
    public class ServerSettingsManager : IServerSettingsManager
    {
        private readonly IServerSettingsLoader _serverSettingsLoader;
        private readonly ILanguageProvider _languageProvider;
        private readonly IServerSettingsProvider _serverSettingsProvider;

        public ServerSettingsManager(IServerSettingsProvider serverSettingsProvider, IServerSettingsLoader serverSettingsLoader, ILanguageProvider languageProvider)
        {
            _serverSettingsProvider = serverSettingsProvider;
            _serverSettingsLoader = serverSettingsLoader;
            _languageProvider = languageProvider;
        }

        public IServerSettingsProvider GetServerSettingsProvider()
        {
            return _serverSettingsProvider;
        }

        public ServerSettings Settings { get; set; }

        public void LoadSettings()
        {
            var serverSettings = _serverSettingsLoader.LoadSettings();
            if (String.IsNullOrWhiteSpace(serverSettings.ApplicationSettings.Language))
              serverSettings.ApplicationSettings.Language = _languageProvider.FindBestLanguage(System.Globalization.CultureInfo.CurrentUICulture).Iso2;

            _serverSettingsProvider.UpdateSettings(serverSettings); //First update the settings provider, so the translator is loaded
            LoggingHelper.ChangeLogLevel(serverSettings.ApplicationSettings.LoggingLevel);
            Settings = serverSettings;
        }

        public void SaveSettings(ServerSettings newSettings)
        {
            // The provider is updated first, so its listeners, such as WorkerManager resizing its
            // pool, see the new settings before the registry write.
            _serverSettingsProvider.UpdateSettings(newSettings);
            Settings = newSettings;
            _serverSettingsLoader.SaveSettingsInRegistry(Settings);
            LoggingHelper.ChangeLogLevel(Settings.ApplicationSettings.LoggingLevel);
            // Raised last, after persistence and the log level change.
            SettingsSaved?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler SettingsSaved;
    }
}
