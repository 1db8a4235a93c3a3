/*
 * Code-behind: the injected GeneralSettingsViewModel becomes the DataContext and is passed to
 * TransposerHelper.Register before InitializeComponent loads the update interval XAML.
 */
using taldario.PDFCreator.UI.Presentation.Helper;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.General
{
    public partial class UpdateIntervalSettingsView
    {
        public UpdateIntervalSettingsView(GeneralSettingsViewModel viewModel)
        {
            DataContext = viewModel;
            TransposerHelper.Register(this, viewModel);
            InitializeComponent();
        }
    }
}
