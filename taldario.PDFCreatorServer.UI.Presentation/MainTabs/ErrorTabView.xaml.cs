/*
 * Code-behind for the error tab. It takes its view model through the constructor and sets it as
 * DataContext before loading the XAML.
 */
using System.Windows.Controls;

namespace taldario.PDFCreatorServer.UI.Presentation.MainTabs
{
    /// <summary>
    /// Interaction logic for ErrorTabView.xaml
    /// </summary>
    public partial class ErrorTabView : UserControl
    {
        public ErrorTabView(ErrorTabViewModel errorTab)
        {
            DataContext = errorTab;
            InitializeComponent();
        }
    }
}
