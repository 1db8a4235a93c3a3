/*
 * Code-behind that binds the failed-job settings view to its view model before loading the markup,
 * then registers both with TransposerHelper.
 */
using taldario.PDFCreator.UI.Presentation.Helper;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.Settings
{
    /// <summary>
    /// Interaction logic for StoreFailedJobSettingsView.xaml
    /// </summary>
    public partial class StoreFailedJobSettingsView
    {
        public StoreFailedJobSettingsView(StoreFailedJobSettingsViewModel vm)
        {
            DataContext = vm;
            InitializeComponent();
            TransposerHelper.Register(this, vm);
        }
    }
}
