/*
 * Adds to the core test page helper a method that prints a test page with one profile's queue
 * settings.
 */
using NLog;
using taldario.PDFCreator.Conversion.Jobs.Jobs;
using taldario.PDFCreator.Conversion.Settings;

namespace taldario.PDFCreatorServer.UI.Presentation.Helper
{
    public interface IServerTestPageHelper : PDFCreator.Core.Controller.ITestPageHelper
    {
        void PrintQueueSettingsTestPage(ConversionProfile queue);
    }
}
