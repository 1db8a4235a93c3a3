/*
 * Gives the XAML designer a MultiThreadingViewModel with a parameterless constructor, wired to
 * design-time settings, a design-time settings provider and a design-time translation updater.
 */
using taldario.PDFCreator.UI.Presentation.DesignTime;
using taldario.PDFCreator.UI.Presentation.DesignTime.Helper;
using taldario.PDFCreatorServer.Service.ServiceCore;
using taldario.PDFCreatorServer.Service.Settings;
using taldario.PDFCreatorServer.UI.Presentation.Views.Settings;

namespace taldario.PDFCreatorServer.UI.Presentation
{
    internal class DesignTimeMultiThreadingViewModel : MultiThreadingViewModel
    {
        /// <summary>
        /// The thread calculator is the real one, so the slider bounds shown in the designer come
        /// from an actual CalculateOptimalNumberOfThreads call.
        /// </summary>
        public DesignTimeMultiThreadingViewModel() :
            base(new ThreadNumberCalculator(),
            new DesignTimeCurrentSettings<ServerAppSettings>(),
            new DesignTimeCurrentSettingsProvider(),
            new DesignTimeTranslationUpdater())
        {
        }
    }
}
