/*
 * Code-behind that sets the injected view model as DataContext before the XAML is loaded.
 */
namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings
{
    public partial class ApplicationSettingsView
    {
        public ApplicationSettingsView(ApplicationSettingsViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }
    }
}
