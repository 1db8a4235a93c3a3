/*
 * Contract to create and print a test page using a profile, optionally opening the output folder.
 */
using taldario.PDFCreator.Conversion.Settings;

namespace taldario.PDFCreator.Core.Controller
{
    public interface ITestPageHelper
    {
        void CreateAndPrintTestPage(ConversionProfile profile, bool openOutputFolder);
    }
}
