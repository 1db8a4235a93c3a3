/*
 * Takes no arguments and fetches its InputBoxViewModel from RestrictedServiceLocator.Current,
 * setting it as DataContext before the XAML loads.
 */
using taldario.PDFCreator.Core.ServiceLocator;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Dialogs
{
    public partial class InputBoxUserControl
    {
        public InputBoxUserControl()
        {
            DataContext = RestrictedServiceLocator.Current.GetInstance<InputBoxViewModel>();
            InitializeComponent();
        }
    }
}
