/*
 * Implements IPDFCreatorNameProvider with an empty body and adds no members.
 */
namespace taldario.PDFCreator.Core.Printing.Printer
{
    public class PDFCreatorNameProvider : IPDFCreatorNameProvider
    {
    }
}
