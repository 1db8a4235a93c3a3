/*
 * Contract giving the registry paths of the application and its settings.
 */
namespace taldario.PDFCreator.Core.SettingsManagementInterface
{
    public interface IInstallationPathProvider
    {
        string ApplicationRegistryPath { get; }
        string SettingsRegistryPath { get; }
    }
}
