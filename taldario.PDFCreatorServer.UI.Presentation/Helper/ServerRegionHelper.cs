/*
 * Reports which view is currently shown in the server main region, read from the region's
 * navigation journal.
 */
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreatorServer.UI.Presentation.Regions;
using Prism.Regions;

namespace taldario.PDFCreatorServer.UI.Presentation.Helper
{
    public class ServerRegionHelper : IRegionHelper
    {
        private readonly IRegionManager _regionManager;

        public ServerRegionHelper(IRegionManager regionManager)
        {
            _regionManager = regionManager;
        }

        /// <summary>
        /// The null-conditional chain yields null when there is no journal, current entry or Uri.
        /// </summary>
        public string CurrentRegionName =>
            _regionManager.Regions[ServerRegionAndViewNames.ServerMainRegion].NavigationService.Journal
                ?.CurrentEntry?.Uri?.OriginalString;
    }
}
