/*
 * Holds the current server settings and tells listeners when they change; it also answers the
 * application language.
 */
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.SettingsManagementInterface;
using taldario.PDFCreatorServer.Service.Settings;
using System;

namespace taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling
{
    public class ServerSettingsProvider : IServerSettingsProvider, IApplicationLanguageProvider
    {
        public ServerSettings Settings { get; private set; }

        public bool CheckValidSettings(ServerSettings serverSettings)
        {
            // Only checks that at least one queue is configured; nothing is stored.
            return serverSettings.Queues.Count > 0;
        }

        public void UpdateSettings(ServerSettings newSettings)
        {
            if (newSettings == null)
                return;

            // A missing previous language counts as empty, so a first update with, say, en raises
            // LanguageChanged, while one with an empty language does not.
            var languageChanged = (Settings?.ApplicationSettings?.Language ?? "") != newSettings.ApplicationSettings.Language;

            Settings = newSettings;

            if (languageChanged)
                LanguageChanged?.Invoke(this, new LanguageChangedEventArgs(Settings.ApplicationSettings, Settings.Queues));

            // Raised for every non-null update, after LanguageChanged.
            SettingsChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler SettingsChanged;
        public event EventHandler<LanguageChangedEventArgs> LanguageChanged;

        public string GetApplicationLanguage()
        {
            return Settings == null ? "" : Settings.ApplicationSettings.Language;
        }
    }
}
