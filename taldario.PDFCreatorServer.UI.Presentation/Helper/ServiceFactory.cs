/*
 * Creates the adapter for a named service: each call returns a new ServiceControllerAdapter bound
 * to that name.
 */
using taldario.PDFCreator.Conversion.Jobs.Annotations;
using System.Security.Principal;
using System.ServiceProcess;

namespace taldario.PDFCreatorServer.UI.Presentation.Helper
{
    public class ServiceFactory : IServiceFactory
    {
        public IServiceControllerAdapter CreateInstance(string name)
        {
            return new ServiceControllerAdapter(name);
        }
    }
}
