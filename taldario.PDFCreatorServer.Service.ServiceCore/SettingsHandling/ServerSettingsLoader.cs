/*
 * Loads the server settings from the registry through a migration wrapper, repairs them and writes
 * the result back. LoadSettings starts from empty settings and loads the stored data. It fills in
 * defaults when the thread count is still zero and caps the thread count. It then matches printer
 * mappings to the installed printers, fixes every queue and cleans up the action order, and saves
 * to the same storage before returning. SaveSettingsInRegistry writes settings through the same
 * wrapper and asks clients to reload. The setup language read from the machine registry is used
 * only when defaults are built.
 */
using Microsoft.Win32;
using taldario.DataStorage.Storage;
using taldario.PDFCreator.Conversion.ActionsInterface;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Printing.Printer;
using taldario.PDFCreator.Core.SettingsManagement.DefaultSettings;
using taldario.PDFCreator.Core.SettingsManagementInterface;
using taldario.PDFCreator.Utilities;
using taldario.PDFCreatorServer.Service.ServiceCore.EventHandling;
using taldario.PDFCreatorServer.Service.Settings;
using System.Collections.Generic;
using System.Linq;
using SystemInterface.Microsoft.Win32;

namespace taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling
{
    public class ServerSettingsLoader : IServerSettingsLoader
    {
        private readonly string _settingsRegPath;
        private readonly IPrinterProvider _printerProvider;
        private readonly IDataStorageFactory _dataStorageFactory;
        private readonly IInstallationPathProvider _installationPathProvider;
        private readonly IServiceClientEvents _serviceClientEvents;
        private readonly IDefaultSettingsBuilder _defaultSettingsBuilder;
        private readonly IFontHelper _fontHelper;
        private readonly IActionOrderHelper _actionOrderHelper;
        private readonly IRegistry _registry;
        private readonly IThreadNumberCalculator _threadNumberCalculator;

        public ServerSettingsLoader(IThreadNumberCalculator threadNumberCalculator, IPrinterProvider printerProvider,
            IDataStorageFactory dataStorageFactory, IInstallationPathProvider installationPathProvider, IServiceClientEvents serviceClientEvents, IDefaultSettingsBuilder defaultSettingsBuilder,
            IFontHelper fontHelper, IActionOrderHelper actionOrderHelper, IRegistry registry)
        {
            _threadNumberCalculator = threadNumberCalculator;
            _printerProvider = printerProvider;
            _dataStorageFactory = dataStorageFactory;
            _installationPathProvider = installationPathProvider;
            _serviceClientEvents = serviceClientEvents;
            _defaultSettingsBuilder = defaultSettingsBuilder;
            _fontHelper = fontHelper;
            _actionOrderHelper = actionOrderHelper;
            _registry = registry;
            // The registry path is read once here, so the value the provider returns at
            // construction is used for every later load and save.
            _settingsRegPath = installationPathProvider.SettingsRegistryPath;
        }

        /// <summary>
        /// Reads SetupLanguage from the application key under HKLM. A missing key, a missing value
        /// or any exception gives an empty string, so building defaults never fails because of this
        /// lookup.
        /// </summary>
        private string SetupLanguage
        {
            get
            {
                try
                {
                    using var key = _registry.LocalMachine.OpenSubKey(_installationPathProvider.ApplicationRegistryPath);
                    return key?.GetValue("SetupLanguage")?.ToString() ?? "";
                }
                catch
                {
                    // Do not throw an exception when the setup language cannot be read
                    return "";
                }
            }
        }

        public ServerSettings LoadSettings()
        {
            return LoadSettings(BuildMigrationStorage());
        }

        /// <summary>
        /// The order matters. Defaults are filled in first, so the thread cap and the mapping
        /// checks see the filled-in thread count and queues. The last step saves every repair back
        /// to the storage that was passed in, including new GUIDs, clamped thread counts and
        /// rewritten mappings.
        /// </summary>
        public ServerSettings LoadSettings(IStorage storage)
        {
            var settings = (ServerSettings)_defaultSettingsBuilder.CreateEmptySettings();
            settings.LoadData(storage);
            CreateDefaultsIfNecessary(settings);
            CheckNumberOfThreads(settings);
            CheckPrinterMappings(settings.Queues, settings.ApplicationSettings.PrinterMappings);
            QueueSettingsFixer.FixQueueSettings(settings.Queues);
            _actionOrderHelper.CleanUpAndEnsureValidOrder(settings.Queues);
            settings.SaveData(storage);

            return settings;
        }

        /// <summary>
        /// Ensures the number of threads is not more than twice the recommended amount
        /// </summary>
        private void CheckNumberOfThreads(ServerSettings settings)
        {
            // For example, a calculator result of 4 gives a limit of 8, so a stored value of 12
            // becomes 8, while a value of 8 or less is kept.
            var maxAllowableThreads = _threadNumberCalculator.CalculateOptimalNumberOfThreads() * 2;

            if (settings.ServerAppSettings.NumberOfThreads > maxAllowableThreads)
                settings.ServerAppSettings.NumberOfThreads = maxAllowableThreads;
        }

        public void SaveSettingsInRegistry(ServerSettings settings)
        {
            // Clients are asked to reload only after the data has been written, so when they
            // reload they read the new values.
            settings.SaveData(BuildMigrationStorage());
            _serviceClientEvents.RaiseRequestReloadSettings();
        }

        private taldario.DataStorage.Storage.IStorage BuildMigrationStorage()
        {
            return new ServerSettingsMigrationStorage(_dataStorageFactory.BuildRegistryStorage(RegistryHive.LocalMachine, _settingsRegPath, false), _fontHelper,
                ServerAppSettings.ApplicationSettingsVersion);
        }

        private void CheckPrinterMappings(IList<ConversionProfile> queues, IList<PrinterMapping> printerMappings)
        {
            // The steps run in this order. New printers get a mapping with an empty queue GUID,
            // mappings for printers no longer installed are dropped, and then every mapping with
            // an empty or unknown GUID is pointed at the first queue. As a result, newly added
            // printers end up on the first queue.
            var printers = _printerProvider.GetPDFCreatorPrinters();

            AddMappingsForNewPrinters(printerMappings, printers);

            RemoveUninstalledPrintersFromMapping(printerMappings, printers);

            RemapUnknownQueuesToFirstQueue(queues, printerMappings, printers);
        }

        private void AddMappingsForNewPrinters(IList<PrinterMapping> printerMappings, ICollection<string> printers)
        {
            var defaultProfile = "";

            foreach (var printer in printers)
            {
                // The string comparison is ordinal and case-sensitive, so a printer name that
                // differs only in case counts as a new printer.
                if (printerMappings.All(p => p.PrinterName != printer))
                {
                    var mapping = new PrinterMapping { PrinterName = printer, ProfileGuid = defaultProfile };
                    printerMappings.Add(mapping);
                }
            }
        }

        private void RemapUnknownQueuesToFirstQueue(IList<ConversionProfile> queues, IList<PrinterMapping> printerMappings, ICollection<string> printers)
        {
            var firstQueue = queues.FirstOrDefault();
            // When there are no queues, All() on the empty list is true, so every mapping is set
            // to an empty GUID.
            string defaultProfile = firstQueue != null ? firstQueue.Guid : "";

            foreach (var printerMapping in printerMappings)
            {
                // Example: with queues A and B, a mapping that points to C or has an empty GUID is
                // set to A, and a mapping that points to B is left alone.
                if (queues.All(q => q.Guid != printerMapping.ProfileGuid) || printerMapping.ProfileGuid == "")
                {
                    printerMapping.ProfileGuid = defaultProfile;
                }
            }
        }

        private void RemoveUninstalledPrintersFromMapping(ICollection<PrinterMapping> printerMappings, ICollection<string> printers)
        {
            // Removals are collected first because removing items from printerMappings while
            // enumerating it would break the enumeration.
            var mappingsToRemove = new List<PrinterMapping>();

            foreach (var mapping in printerMappings)
            {
                if (printers.All(p => p != mapping.PrinterName))
                {
                    mappingsToRemove.Add(mapping);
                }
            }

            foreach (var mapping in mappingsToRemove)
            {
                printerMappings.Remove(mapping);
            }
        }

        private void CreateDefaultsIfNecessary(ServerSettings settings)
        {
            // A nonzero thread count means the settings were set up before, so defaults are
            // skipped. Zero triggers the default filling, and because SetOptimalNumberOfThreads
            // then writes a nonzero value, the next load skips it.
            if (settings.ServerAppSettings.NumberOfThreads != 0)
                return;

            // Full default settings are built in the setup language, but only empty parts of the
            // loaded settings are filled from them.
            var defaultPdfCreatorSettings = CreateDefaultServerSettings();

            SetLanguageIfNecessary(settings, defaultPdfCreatorSettings);
            SetOptimalNumberOfThreads(settings);

            CopyDefaultQueueIfNecessary(settings, defaultPdfCreatorSettings);

            CopyDefaultTitleReplacementsIfNecessary(settings, defaultPdfCreatorSettings);
            CopyDefaultTimeServersIfNecessary(settings, defaultPdfCreatorSettings);
        }

        private void SetLanguageIfNecessary(ServerSettings settings, ServerSettings defaultPdfCreatorSettings)
        {
            if (string.IsNullOrWhiteSpace(settings.ApplicationSettings.Language))
                settings.ApplicationSettings.Language = defaultPdfCreatorSettings.ApplicationSettings.Language;
        }

        private void SetOptimalNumberOfThreads(ServerSettings settings)
        {
            settings.ServerAppSettings.NumberOfThreads = _threadNumberCalculator.CalculateOptimalNumberOfThreads();
        }

        private void CopyDefaultQueueIfNecessary(ServerSettings settings, ServerSettings defaultSettings)
        {
            // Default queues are added only when no queue exists, so queues the user has
            // configured are never mixed with the defaults.
            if (settings.Queues.Any())
                return;

            foreach (var pdfProfile in defaultSettings.Queues)
                settings.Queues.Add(pdfProfile);
        }

        private void CopyDefaultTitleReplacementsIfNecessary(ServerSettings settings, ServerSettings defaultPdfCreatorSettings)
        {
            if (settings.ApplicationSettings.TitleReplacement.Any())
                return;

            // An empty list is replaced by the default list object as a whole.
            settings.ApplicationSettings.TitleReplacement = defaultPdfCreatorSettings.ApplicationSettings.TitleReplacement;
        }

        private void CopyDefaultTimeServersIfNecessary(ServerSettings settings, ServerSettings defaultPdfCreatorSettings)
        {
            if (settings.ApplicationSettings.Accounts.TimeServerAccounts.Any())
                return;

            // Like title replacements, time server accounts are taken from the defaults only when
            // none are stored.
            settings.ApplicationSettings.Accounts.TimeServerAccounts = defaultPdfCreatorSettings.ApplicationSettings.Accounts.TimeServerAccounts;
        }

        private ServerSettings CreateDefaultServerSettings()
        {
            return (ServerSettings)_defaultSettingsBuilder.CreateDefaultSettings("", SetupLanguage);
        }
    }
}
