/*
 * Declares how the server's settings are loaded and saved back to the registry.
 */
using taldario.PDFCreatorServer.Service.Settings;

namespace taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling
{
    public interface IServerSettingsLoader
    {
        ServerSettings LoadSettings();

        void SaveSettingsInRegistry(ServerSettings settings);
    }
}
