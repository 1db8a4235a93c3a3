/*
 * Code-behind: the injected GeneralSettingsViewModel becomes the DataContext and is passed to
 * TransposerHelper.Register before InitializeComponent loads the language selection XAML.
 */
using taldario.PDFCreator.UI.Presentation.Helper;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.General
{
    public partial class LanguageSelectionSettingsView
    {
        public LanguageSelectionSettingsView(GeneralSettingsViewModel viewModel)
        {
            DataContext = viewModel;
            TransposerHelper.Register(this, viewModel);
            InitializeComponent();
        }
    }
}
