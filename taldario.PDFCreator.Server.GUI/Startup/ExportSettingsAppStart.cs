/*
 * A startup mode that copies the server settings from the local-machine registry into an INI
 * backup file and then ends. Run loads ServerSettings from registry storage at the installation's
 * settings path and saves them to a timestamped file inside ExportSettingsPath, which must already
 * be set. CheckApplicationConditions is empty, so this mode checks no startup conditions.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Win32;
using taldario.DataStorage.Storage;
using taldario.PDFCreator.Core.SettingsManagementInterface;
using taldario.PDFCreator.Core.StartupInterface;
using taldario.PDFCreatorServer.Service.Settings;

namespace taldario.PDFCreator.Server.GUI.Startup
{
    internal class ExportSettingsAppStart : IAppStart
    {
        private readonly IDataStorageFactory _storageFactory;
        private readonly string _settingsRegPath;

        public ExportSettingsAppStart(IDataStorageFactory storageFactory, IInstallationPathProvider installationPathProvider)
        {
            _storageFactory = storageFactory;
            _settingsRegPath = installationPathProvider.SettingsRegistryPath;
        }

        public string ExportSettingsPath { get; set; }

        public void CheckApplicationConditions()
        {
        }

        public Task<ExitCode> Run()
        {
            try
            {
                //Read registry
                var serverSettings = new ServerSettings();
                var storage = _storageFactory.BuildRegistryStorage(RegistryHive.LocalMachine, _settingsRegPath, false);
                // The name carries local time down to the minute in the pattern yyyy-MM-dd_HH-mm,
                // so two exports within the same minute target the same file.
                var storageIni = _storageFactory.BuildIniStorage(Path.Combine(ExportSettingsPath, $"settings_backup-{DateTime.Now:yyyy-MM-dd_HH-mm}.ini"));
                serverSettings.LoadData(storage);

                //Write ini
                serverSettings.SaveData(storageIni);

                return Task.FromResult(ExitCode.Ok);
            }
            catch (Exception)
            {
                // Any exception from building either storage, reading or writing is reported as
                // DirectoryNotFound, whatever its actual cause.
                return Task.FromResult(ExitCode.DirectoryNotFound);
            }
        }
    }
}
