/*
 * Each call returns a new DispatcherWrapper, which picks its dispatcher when it is created.
 */
using taldario.PDFCreator.Conversion.Jobs;

namespace taldario.PDFCreator.UI.Presentation.Wrapper
{
    public class DispatcherFactory : IDispatcherFactory
    {
        public IDispatcher CreateDispatcher() => new DispatcherWrapper();
    }
}
