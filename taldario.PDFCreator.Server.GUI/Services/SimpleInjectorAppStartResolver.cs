/*
 * Lets AppStartFactory take app start objects from the SimpleInjector container by type; each call
 * is a plain container lookup cast to T.
 */
using taldario.PDFCreator.Core.Startup;
using taldario.PDFCreator.Core.StartupInterface;
using SimpleInjector;

namespace taldario.PDFCreator.Server.GUI.Services;

internal class SimpleInjectorAppStartResolver : IAppStartResolver
{
    private readonly Container _container;

    public SimpleInjectorAppStartResolver(Container container)
    {
        _container = container;
    }

    public T ResolveAppStart<T>() where T : IAppStart
    {
        return (T) _container.GetInstance(typeof (T));
    }
}
