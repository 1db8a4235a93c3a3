/*
 * Asks the default settings builder for empty settings and fills them from an ini storage that the
 * data storage factory builds for the file.
 */
using System.IO;
using taldario.DataStorage;
using taldario.DataStorage.Storage;
using taldario.PDFCreator.Core.SettingsManagement.DefaultSettings;

namespace taldario.PDFCreator.Core.SettingsManagement.SettingsLoading
{
    /// <summary>
    /// Reads settings from an ini file into new empty settings; null when the file is missing.
    /// </summary>
    public class IniSettingsLoader : IIniSettingsLoader
    {
        private readonly IDataStorageFactory _dataStorageFactory;
        private readonly IDefaultSettingsBuilder _defaultSettingsBuilder;

        public IniSettingsLoader(IDataStorageFactory dataStorageFactory, IDefaultSettingsBuilder defaultSettingsBuilder)
        {
            _dataStorageFactory = dataStorageFactory;
            _defaultSettingsBuilder = defaultSettingsBuilder;
        }

        public ISettings LoadIniSettings(string fileName)
        {
            // A null or empty name is treated like a missing file, so callers must handle a null
            // result.
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return null;
            // The cast throws InvalidCastException if the builder's settings do not implement
            // ISettings.
            var settings = (ISettings)_defaultSettingsBuilder.CreateEmptySettings();
            settings.LoadData(_dataStorageFactory.BuildIniStorage(fileName));
            return settings;
        }
    }
}
