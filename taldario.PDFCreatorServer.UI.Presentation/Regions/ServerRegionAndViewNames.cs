using taldario.PDFCreator.UI.Presentation;

namespace taldario.PDFCreatorServer.UI.Presentation.Regions
{
    /// <summary>
    /// The regions of the server's main window and the views it navigates to.
    /// </summary>
    public class ServerRegionAndViewNames : RegionNameCollection
    {
        public const string ServerMainRegion = "ServerMainRegion";
        public const string QueuePrinterView = "QueuePrinterView";
        public const string QueueSettingsView = "QueueSettingsView";
        public const string JobHistoryView = "JobHistoryView";
        public const string ErrorTabView = "ErrorTabView";
    }
}
