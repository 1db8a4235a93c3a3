/*
 * Code-behind: the injected TitleReplacementsViewModel, which holds the editable replacement list,
 * becomes the DataContext and goes to TransposerHelper.Register before InitializeComponent.
 */
using taldario.PDFCreator.UI.Presentation.Helper;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.TitleReplacementSettings
{
    public partial class TitleReplacementsView
    {
        public TitleReplacementsView(TitleReplacementsViewModel viewModel)
        {
            DataContext = viewModel;
            TransposerHelper.Register(this, viewModel);
            InitializeComponent();
        }
    }
}
