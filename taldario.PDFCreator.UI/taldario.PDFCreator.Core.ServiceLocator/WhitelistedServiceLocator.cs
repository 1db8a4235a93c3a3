using SimpleInjector;

namespace taldario.PDFCreator.Core.ServiceLocator
{
    /// <summary>
    /// Gives out the instances of the container to views that are not created by it.
    /// </summary>
    public class WhitelistedServiceLocator : IWhitelistedServiceLocator
    {
        private readonly Container _container;

        public WhitelistedServiceLocator(Container container)
        {
            _container = container;
        }

        public T GetInstance<T>() where T : class => _container.GetInstance<T>();
    }
}
