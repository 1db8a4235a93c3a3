/*
 * Code-behind that accepts any RestoreSettingsViewModelBase subclass as DataContext and passes it
 * to TransposerHelper.Register before InitializeComponent loads the XAML.
 */
using taldario.PDFCreator.UI.Presentation.Helper;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.DebugSettings
{
    public partial class RestoreSettingsView
    {
        public RestoreSettingsView(RestoreSettingsViewModelBase viewModel)
        {
            DataContext = viewModel;
            TransposerHelper.Register(this, viewModel);
            InitializeComponent();
        }
    }
}
