/*
 * Code-behind in the General namespace that takes the License namespace's
 * LicenseSettingsViewModel; it becomes the DataContext and goes to TransposerHelper.Register
 * before InitializeComponent.
 */
using taldario.PDFCreator.UI.Presentation.Helper;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings.License;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.General
{
    public partial class LicenseSettingsView
    {
        public LicenseSettingsView(LicenseSettingsViewModel viewModel)
        {
            DataContext = viewModel;
            TransposerHelper.Register(this, viewModel);
            InitializeComponent();
        }
    }
}
