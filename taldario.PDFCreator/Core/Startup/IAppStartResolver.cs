/*
 * Contract to get an app start instance of the requested type.
 */
namespace taldario.PDFCreator.Core.Startup
{
    using taldario.PDFCreator.Core.StartupInterface;

    public interface IAppStartResolver
    {
        T ResolveAppStart<T>() where T : IAppStart;
    }
}
