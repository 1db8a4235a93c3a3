/*
 * English defaults for the main window's texts: the title, four navigation entries, three service
 * commands and three status messages. The view model shows StartServiceFailed and
 * StopServiceFailed as error messages captioned with Title.
 */
using Translatable;

namespace taldario.PDFCreatorServer.UI.Presentation
{
    public class MainServerShellTranslation : ITranslatable
    {
        public string Title { get; private set; } = "PDFCreator Server";
        public string JobHistory { get; private set; } = "Job History";
        public string Queues { get; private set; } = "Queues";
        public string Settings { get; private set; } = "Settings";
        public string ErrorReports { get; private set; } = "Error Reports";
        public string StartService { get; private set; } = "Start service";
        public string StopService { get; private set; } = "Stop service";
        public string RestartService { get; private set; } = "Restart service";
        public string ServiceRunning { get; private set; } = "The service is running.";
        public string StartServiceFailed { get; private set; } = "The service could not be started.";
        public string StopServiceFailed { get; private set; } = "The service could not be stopped.";
    }
}
