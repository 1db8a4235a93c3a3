/*
 * Startup condition that succeeds only if the injected printer provider reports at least one
 * PDFCreator printer, and turns that lookup into a StartupConditionResult.
 */
using System;
using taldario.PDFCreator.Core.Printing.Printer;
using taldario.PDFCreator.Core.StartupInterface;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Startup
{
    public class PrinterCondition : IStartupCondition
    {
        private readonly IPrinterProvider _printerProvider;

        public PrinterCondition(IPrinterProvider printerProvider)
        {
            _printerProvider = printerProvider;
        }

        /// <summary>
        /// This property has no setter and no initializer, so it is always false.
        /// </summary>
        public bool CanRequestUserInteraction { get; }

        public StartupConditionResult Check()
        {
            // An exception or an empty printer list counts as failure. Failure uses exit code 1,
            // with a retry allowed.
            try
            {
                if (_printerProvider.GetPDFCreatorPrinters().Count == 0)
                    return StartupConditionResult.BuildErrorWithMessage(1, "No PDFCreator Server printer found.", canRetry: true);
            }
            catch (Exception)
            {
                // A thrown exception gets the same message as an empty list, and the exception is
                // not kept, so the caller cannot tell the two cases apart.
                return StartupConditionResult.BuildErrorWithMessage(1, "No PDFCreator Server printer found.", canRetry: true);
            }

            return StartupConditionResult.BuildSuccess();
        }
    }
}
