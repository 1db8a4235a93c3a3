/*
 * Keeps the given view model and makes it the data context before InitializeComponent, so XAML
 * bindings find it on load.
 */
namespace taldario.PDFCreatorServer.UI.Presentation
{
    public partial class MainServerShell
    {
        public MainServerShell(MainServerShellViewModel viewModel)
        {
            ViewModel = viewModel;
            DataContext = viewModel;
            InitializeComponent();
        }

        public MainServerShellViewModel ViewModel { get; }
    }
}
