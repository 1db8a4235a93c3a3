/*
 * Builds a QueuePrinterViewModel with no arguments by passing design-time translation, profile,
 * printer-mapping and command providers, plus a real DispatcherWrapper, to the regular
 * constructor.
 */
using System.Collections.ObjectModel;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.UI.Presentation.DesignTime;
using taldario.PDFCreator.UI.Presentation.DesignTime.Helper;
using taldario.PDFCreator.UI.Presentation.Wrapper;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.Queues {
    public class DesignTimeQueuePrinterViewModel : QueuePrinterViewModel {
        public DesignTimeQueuePrinterViewModel() : base(new DesignTimeTranslationUpdater(), new DesignTimeCurrentSettingsProvider(), new DesignTimeCurrentSettings<ObservableCollection<PrinterMapping>>(), new DesignTimeCommandLocator(), new DispatcherWrapper()) {
        }
    }
}
