/*
 * Sets the view model as data context and registers it with TransposerHelper before
 * InitializeComponent builds the XAML.
 */
using taldario.PDFCreator.UI.Presentation.Helper;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.History
{
    public partial class JobHistoryView
    {
        public JobHistoryView(JobHistoryViewModel viewModel)
        {
            DataContext = viewModel;
            TransposerHelper.Register(this, viewModel);
            InitializeComponent();
        }
    }
}
