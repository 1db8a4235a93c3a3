/*
 * Creates a controller adapter for the service with the given name.
 */
namespace taldario.PDFCreatorServer.UI.Presentation.Helper
{
    public interface IServiceFactory
    {
        IServiceControllerAdapter CreateInstance(string name);
    }
}
