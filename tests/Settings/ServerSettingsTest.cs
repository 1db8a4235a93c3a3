/*
 * Integration tests that run the server settings manager against a real LocalMachine registry key
 * and real printer installs. Each test instance builds its own key and printer name from fresh
 * GUIDs, and Dispose removes both. BuildManager points the loader at that key. Tests call
 * LoadSettings before reading Settings. To see what persisted and what the load step corrected,
 * they pass an edited Copy to SaveSettings and then load again.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using SystemWrapper.Microsoft.Win32;
using taldario.DataStorage.Storage;
using taldario.PDFCreator.Conversion.ActionsInterface;
using taldario.PDFCreator.Core.Printing.Printer;
using taldario.PDFCreator.Core.Services.Translation;
using taldario.PDFCreator.Utilities;
using taldario.PDFCreatorServer.Service.ServiceCore;
using taldario.PDFCreatorServer.Service.ServiceCore.EventHandling;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.Service.Settings;
using Xunit;

namespace PDFCreatorServer.Tests.Settings
{
    public class ServerSettingsTest : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each test instance writes under a
        /// key no other run uses.
        /// </summary>
        private readonly string _appKey = @"Software\taldario\PDFCreator Server Test " + Guid.NewGuid().ToString("N");
        /// <summary>
        /// Keeps only the first 8 hex digits, which still makes the printer name unique per
        /// instance.
        /// </summary>
        private readonly string _printer = "Test Printer " + Guid.NewGuid().ToString("N").Substring(0, 8);

        public ServerSettingsTest()
        {
            TestEnvironment.Init();
        }

        public void Dispose()
        {
            // With false, a missing key does not throw.
            Registry.LocalMachine.DeleteSubKeyTree(_appKey, false);
            // This runs for every test, including those that never added the printer or already
            // deleted it.
            TestEnvironment.PrinterHelper("/DeletePrinter=" + _printer);
        }

        private ServerSettingsManager BuildManager()
        {
            // The settings subkey is _appKey plus "\Settings", which is the same path the first
            // test reads back directly.
            var loader = new ServerSettingsLoader(new ThreadNumberCalculator(), new PrinterProvider(), new DataStorageFactory(),
                new InstallationPathProvider(_appKey, _appKey + @"\Settings", "", RegistryHive.LocalMachine), new ServiceClientEvents(),
                new ServerDefaultSettingsBuilder(), new FontHelper(), new ActionOrderHelper(new string[0]), new RegistryWrap());
            return new ServerSettingsManager(new ServerSettingsProvider(), loader, new LanguageProvider());
        }

        [Fact]
        public void FirstLoadWritesDefaultsToTheRegistry()
        {
            BuildManager().LoadSettings();

            var stored = new ServerSettings();
            // A fresh ServerSettings reads the registry without going through the manager, so the
            // asserts check what was written rather than the manager's in-memory object.
            stored.LoadData(new DataStorageFactory().BuildRegistryStorage(RegistryHive.LocalMachine, _appKey + @"\Settings", false));
            Assert.Single(stored.Queues);
            Assert.True(stored.ServerAppSettings.NumberOfThreads > 0);
            Assert.False(string.IsNullOrEmpty(stored.ApplicationSettings.Language));
            Assert.Equal(ServerAppSettings.ApplicationSettingsVersion, stored.ServerAppSettings.SettingsVersion);
        }

        [Fact]
        public void PrinterMappingsFollowTheInstalledPrinters()
        {
            TestEnvironment.PrinterHelper("/AddPrinter=" + _printer);
            var manager = BuildManager();
            manager.LoadSettings();
            // Single throws unless exactly one mapping names the new printer.
            var mapping = manager.Settings.ApplicationSettings.PrinterMappings.Single(m => m.PrinterName == _printer);
            Assert.Equal(manager.Settings.Queues[0].Guid, mapping.ProfileGuid);

            // The printer is removed and the same manager reloads, so the old mapping must be
            // dropped rather than kept from memory.
            TestEnvironment.PrinterHelper("/DeletePrinter=" + _printer);
            manager.LoadSettings();
            Assert.DoesNotContain(manager.Settings.ApplicationSettings.PrinterMappings, m => m.PrinterName == _printer);
        }

        [Fact]
        public void MappingToAnUnknownQueueGoesToTheFirstQueue()
        {
            TestEnvironment.PrinterHelper("/AddPrinter=" + _printer);
            var manager = BuildManager();
            manager.LoadSettings();
            // Edits go to a copy so that manager.Settings stays unchanged until SaveSettings.
            var changed = manager.Settings.Copy();
            // "gone" matches no queue Guid, so loading must repoint the mapping.
            changed.ApplicationSettings.PrinterMappings.Single(m => m.PrinterName == _printer).ProfileGuid = "gone";
            manager.SaveSettings(changed);

            manager.LoadSettings();
            Assert.Equal(manager.Settings.Queues[0].Guid, manager.Settings.ApplicationSettings.PrinterMappings.Single(m => m.PrinterName == _printer).ProfileGuid);
        }

        [Fact]
        public void SavedChangesSurviveTheNextLoadAndTheExportReadsBackEqual()
        {
            var manager = BuildManager();
            manager.LoadSettings();
            var changed = manager.Settings.Copy();
            changed.ServerAppSettings.NumberOfThreads = 1;
            changed.Queues[0].Name = "Invoices";
            changed.Queues[0].OpenViewer.Enabled = true;
            manager.SaveSettings(changed);

            // A second manager carries no in-memory state, so every value it shows comes from the
            // registry.
            var reloaded = BuildManager();
            reloaded.LoadSettings();
            Assert.Equal(1, reloaded.Settings.ServerAppSettings.NumberOfThreads);
            Assert.Equal("Invoices", reloaded.Settings.Queues[0].Name);
            // The queue fixes run on every load: a server opens no viewer.
            Assert.False(reloaded.Settings.Queues[0].OpenViewer.Enabled);

            var ini = Path.Combine(TestEnvironment.NewFolder(), "export.ini");
            reloaded.Settings.SaveData(new DataStorageFactory().BuildIniStorage(ini));
            var fromIni = new ServerSettings();
            fromIni.LoadData(new DataStorageFactory().BuildIniStorage(ini));
            // The export and reload through an INI file must produce a ServerSettings equal to the
            // registry-loaded one.
            Assert.Equal(reloaded.Settings, fromIni);
        }
    }
}
