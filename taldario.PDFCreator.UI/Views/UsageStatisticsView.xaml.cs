/*
 * Code-behind: the injected UsageStatisticsViewModel, bound to the current settings' Enable flag,
 * becomes the DataContext and goes to TransposerHelper.Register before InitializeComponent.
 */
using taldario.PDFCreator.UI.Presentation.Helper;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.UsageStatisticsSettings
{
    public partial class UsageStatisticsView
    {
        public UsageStatisticsView(UsageStatisticsViewModel viewModel)
        {
            DataContext = viewModel;
            TransposerHelper.Register(this, viewModel);
            InitializeComponent();
        }
    }
}
