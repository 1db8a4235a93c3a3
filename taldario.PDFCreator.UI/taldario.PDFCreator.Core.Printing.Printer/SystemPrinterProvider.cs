/*
 * Implements ISystemPrinterProvider with an empty body and adds no members.
 */
namespace taldario.PDFCreator.Core.Printing.Printer
{
    public class SystemPrinterProvider : ISystemPrinterProvider
    {
    }
}
