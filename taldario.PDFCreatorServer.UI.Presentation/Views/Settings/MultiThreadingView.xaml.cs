/*
 * Code-behind that sets the injected view model as DataContext before InitializeComponent, so
 * bindings resolve against it when the markup loads.
 */
namespace taldario.PDFCreatorServer.UI.Presentation.Views.Settings
{
    /// <summary>
    /// Interaction logic for MultiThreadingView.xaml
    /// </summary>
    public partial class MultiThreadingView
    {
        public MultiThreadingView(MultiThreadingViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }
    }
}
