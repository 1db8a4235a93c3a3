/*
 * Code-behind: the injected DebugSettingsViewModel becomes the DataContext and is passed to
 * TransposerHelper.Register before InitializeComponent runs.
 */
using taldario.PDFCreator.UI.Presentation.Helper;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.DebugSettings
{
    public partial class ExportSettingView
    {
        public ExportSettingView(DebugSettingsViewModel viewModel)
        {
            DataContext = viewModel;
            TransposerHelper.Register(this, viewModel);
            InitializeComponent();
        }
    }
}
