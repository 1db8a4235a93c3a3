using taldario.PDFCreatorServer.Service.Settings;
using System;

namespace taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling
{
    /// <summary>
    /// Holds the current server settings and saves changes, notifying listeners afterwards.
    /// </summary>
    public interface IServerSettingsManager
    {
        /// <summary>
        ///     Access the ServerSettingsProvider that can in turn access the ServerSettings
        /// </summary>
        IServerSettingsProvider GetServerSettingsProvider();
        /// <summary>
        /// Changes assigned here are not stored until SaveSettings is called.
        /// </summary>
        ServerSettings Settings { get; set; }

        /// <summary>
        ///     Loads the settings from the registry
        /// </summary>
        void LoadSettings();

        /// <summary>
        /// SettingsSaved is raised after this call completes.
        /// </summary>
        void SaveSettings(ServerSettings newSettings);

        /// <summary>
        /// Event gets called after settings have been changed and saved
        /// </summary>
        event EventHandler SettingsSaved;
    }
}
