/*
 * Code-behind that sets its view model as DataContext before loading the markup, then registers
 * the view and view model together with TransposerHelper.
 */
using taldario.PDFCreator.UI.Presentation.Helper;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.Settings
{
    /// <summary>
    ///     Interaction logic for ServerSettingsButtonsView.xaml
    /// </summary>
    public partial class ServerSettingsButtonsView
    {
        public ServerSettingsButtonsView(ServerSettingsButtonsViewModel vm)
        {
            DataContext = vm;
            InitializeComponent();
            TransposerHelper.Register(this, vm);
        }
    }
}
