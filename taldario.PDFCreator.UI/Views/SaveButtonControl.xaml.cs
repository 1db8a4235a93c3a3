/*
 * Code-behind that shares SaveCancelButtonsViewModel: it becomes the DataContext and goes to
 * TransposerHelper.Register before InitializeComponent loads the save button XAML.
 */
using taldario.PDFCreator.UI.Presentation.Helper;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.Shared
{
    public partial class SaveButtonControl
    {
        public SaveButtonControl(SaveCancelButtonsViewModel viewModel)
        {
            DataContext = viewModel;
            TransposerHelper.Register(this, viewModel);
            InitializeComponent();
        }
    }
}
