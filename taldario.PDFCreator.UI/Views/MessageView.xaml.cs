/*
 * Takes no arguments; its MessageViewModel comes from RestrictedServiceLocator.Current and becomes
 * the DataContext before InitializeComponent loads the XAML.
 */
using taldario.PDFCreator.Core.ServiceLocator;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Dialogs
{
    public partial class MessageView
    {
        public MessageView()
        {
            DataContext = RestrictedServiceLocator.Current.GetInstance<MessageViewModel>();
            InitializeComponent();
        }
    }
}
