/*
 * Holds the server's own settings, the general application settings and the queues, and maps them
 * to and from a flat Data store under fixed key prefixes. LoadData and SaveData go through a fresh
 * Data object that the storage fills or receives, while ReadData and StoreData do the mapping.
 * Queues pass through the private QueueList wrapper, so reading and writing them follow the same
 * SettingsBase rules.
 */
using System.Collections.ObjectModel;
using taldario.DataStorage;
using taldario.DataStorage.Storage;
using taldario.PDFCreator.Conversion.Settings;

namespace taldario.PDFCreatorServer.Service.Settings
{
    /// <summary>
    /// All settings of the server. ApplicationSettings are stored in the section GeneralSettings,
    /// where the print-job source reads the logging level.
    /// </summary>
    public class ServerSettings : SettingsBase, ISettings
    {
        public ServerAppSettings ServerAppSettings { get; set; } = new ServerAppSettings();
        public ObservableCollection<ConversionProfile> Queues { get; set; } = new ObservableCollection<ConversionProfile>();

        public ApplicationSettings ApplicationSettings { get; set; } = new ApplicationSettings();

        public ServerSettings Copy() => CopyAs<ServerSettings>();

        /// <summary>
        /// A copy of the queues and server settings that keeps this instance's application settings.
        /// </summary>
        public ServerSettings CopyAndPreserveApplicationSettings()
        {
            var copy = Copy();
            // The copy and this instance then share one ApplicationSettings object, so a change to
            // it shows in both.
            copy.ApplicationSettings = ApplicationSettings;
            return copy;
        }

        public bool LoadData(IStorage storage)
        {
            // Reads into a fresh store; the result is always true.
            var data = Data.CreateDataStorage();
            storage.ReadData(data);
            ReadData(data);
            return true;
        }

        public void ReadData(Data data)
        {
            ServerAppSettings.ReadValues(data, "ServerAppSettings\\");
            ApplicationSettings.ReadValues(data, "GeneralSettings\\");
            // Queues becomes a new collection rather than refilling the old one, so code holding
            // the old collection will not see the loaded queues.
            var queues = new QueueList();
            queues.ReadValues(data);
            Queues = queues.Queues;
        }

        public bool SaveData(IStorage storage)
        {
            // Starts from an empty store, so the storage receives exactly what StoreData writes;
            // the result is always true.
            var data = Data.CreateDataStorage();
            StoreData(data);
            storage.WriteData(data);
            return true;
        }

        public void StoreData(Data data)
        {
            // These prefixes must match the ones in ReadData, or stored values will not be found
            // again.
            ServerAppSettings.StoreValues(data, "ServerAppSettings\\");
            ApplicationSettings.StoreValues(data, "GeneralSettings\\");
            new QueueList { Queues = Queues }.StoreValues(data);
        }

        /// <summary>
        /// Lets the queue list be stored and read like any other settings object.
        /// </summary>
        private class QueueList : SettingsBase
        {
            public ObservableCollection<ConversionProfile> Queues { get; set; } = new ObservableCollection<ConversionProfile>();
        }
    }
}
