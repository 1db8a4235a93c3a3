/*
 * Code-behind: the injected WorkflowEditorTestPageUserControlViewModel becomes the DataContext and
 * is passed to TransposerHelper.Register before InitializeComponent loads the test page XAML.
 */
using taldario.PDFCreator.UI.Presentation.Helper;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Profiles
{
    public partial class WorkflowEditorTestPageUserControl
    {
        public WorkflowEditorTestPageUserControl(WorkflowEditorTestPageUserControlViewModel viewModel)
        {
            DataContext = viewModel;
            TransposerHelper.Register(this, viewModel);
            InitializeComponent();
        }
    }
}
