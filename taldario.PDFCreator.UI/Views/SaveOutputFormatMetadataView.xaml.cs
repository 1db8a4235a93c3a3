/*
 * Code-behind: the injected SaveOutputFormatMetadataViewModel becomes the DataContext and is
 * passed to TransposerHelper.Register before InitializeComponent loads the XAML.
 */
using taldario.PDFCreator.UI.Presentation.Helper;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Profiles
{
    public partial class SaveOutputFormatMetadataView
    {
        public SaveOutputFormatMetadataView(SaveOutputFormatMetadataViewModel viewModel)
        {
            DataContext = viewModel;
            TransposerHelper.Register(this, viewModel);
            InitializeComponent();
        }
    }
}
