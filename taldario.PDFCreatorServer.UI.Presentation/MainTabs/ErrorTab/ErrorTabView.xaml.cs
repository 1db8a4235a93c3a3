/*
 * Code-behind for the error tab view: it sets the injected view model as DataContext before
 * InitializeComponent, so the XAML bindings resolve against it.
 */
using System.Windows;
using System.Windows.Controls;

namespace taldario.PDFCreatorServer.UI.Presentation.MainTabs.ErrorTab
{
    /// <summary>
    ///     Interaction logic for ErrorTabView.xaml
    /// </summary>
    public partial class ErrorTabView
    {
        public ErrorTabView(ErrorTabViewModel errorTab)
        {
            DataContext = errorTab;
            InitializeComponent();
        }
    }
}
