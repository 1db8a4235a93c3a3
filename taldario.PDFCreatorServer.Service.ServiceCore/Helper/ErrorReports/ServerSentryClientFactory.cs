/*
 * Hands back the ErrorHelper given at construction; every Build call returns that same instance,
 * so all callers share one helper.
 */
using taldario.PDFCreator.ErrorReport;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Helper.ErrorReports
{
    public class ServerSentryClientFactory : IServerSentryClientFactory
    {
        private readonly ErrorHelper _errorHelper;

        public ServerSentryClientFactory(ErrorHelper errorHelper)
        {
            _errorHelper = errorHelper;
        }

        public ErrorHelper Build()
        {
            return _errorHelper;
        }
    }
}
