using taldario.PDFCreator.Conversion.Settings;

namespace taldario.PDFCreatorServer.Service.Settings
{
    public class ServerAppSettings : SettingsBase
    {
        /// <summary>
        /// The version of the stored settings that this program writes; older ones are upgraded.
        /// </summary>
        public const int ApplicationSettingsVersion = 1;

        public int SettingsVersion { get; set; }
        public int NumberOfThreads { get; set; }
        public bool DoesStoreFailedJobs { get; set; }
        public string FailedJobsFolder { get; set; } = "";
    }
}
