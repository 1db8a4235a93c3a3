/*
 * Holds the registry paths, application GUID and registry hive given at construction and exposes
 * them unchanged as read-only properties. Nothing is checked or looked up, so a null argument
 * stays null.
 */
namespace taldario.PDFCreator.Utilities
{
    public class InstallationPathProvider : Core.SettingsManagementInterface.IInstallationPathProvider
    {
        public InstallationPathProvider(string applicationRegistryPath, string settingsRegistryPath, string applicationGuid, Microsoft.Win32.RegistryHive registryHive)
        {
            ApplicationRegistryPath = applicationRegistryPath;
            SettingsRegistryPath = settingsRegistryPath;
            ApplicationGuid = applicationGuid;
            RegistryHive = registryHive;
        }

        public string ApplicationRegistryPath { get; }
        public string SettingsRegistryPath { get; }
        public string ApplicationGuid { get; }
        public Microsoft.Win32.RegistryHive RegistryHive { get; }
    }
}
