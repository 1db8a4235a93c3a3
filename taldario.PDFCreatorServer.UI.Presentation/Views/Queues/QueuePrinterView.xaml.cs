/*
 * Hosts the queue printer screen by setting the injected view model as DataContext and registering
 * it with TransposerHelper before the XAML components are loaded.
 */
using System.Windows.Controls;
using taldario.PDFCreator.UI.Presentation.Helper;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.Queues {
    /// <summary>
    ///     Interaction logic for QueuePrinterView.xaml
    /// </summary>
    public partial class QueuePrinterView : UserControl {
        public QueuePrinterView(QueuePrinterViewModel vm) {
            DataContext = vm;
            TransposerHelper.Register(this, vm);
            InitializeComponent();
        }
    }
}
