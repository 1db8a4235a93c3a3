using System;
using taldario.PDFCreator.Core.SettingsManagementInterface;
using taldario.PDFCreatorServer.Service.Settings;

namespace taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling
{
    /// <summary>
    ///     Provides stored concrete settings. Settings may still be changed afterwards
    /// </summary>
    public interface IServerSettingsProvider : IApplicationLanguageProvider
    {
        /// <summary>
        /// The settings object may be changed after it has been handed out.
        /// </summary>
        ServerSettings Settings { get; }

        /// <summary>
        ///     Checks if the Settings are valid.
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        bool CheckValidSettings(ServerSettings settings);

        /// <summary>
        /// Callers can check the settings with CheckValidSettings before passing them here.
        /// </summary>
        void UpdateSettings(ServerSettings newSettings);

        /// <summary>
        /// Raised after UpdateSettings so that listeners can reread Settings.
        /// </summary>
        event EventHandler SettingsChanged;
    }
}
