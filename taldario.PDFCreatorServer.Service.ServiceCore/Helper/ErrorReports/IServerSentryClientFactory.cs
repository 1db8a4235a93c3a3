/*
 * Declares a factory for the ErrorHelper that builds, loads and saves reports.
 */
using taldario.PDFCreator.ErrorReport;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Helper.ErrorReports
{
    public interface IServerSentryClientFactory
    {
        ErrorHelper Build();
    }
}
