using System.Windows.Input;
using SimpleInjector;

namespace taldario.PDFCreator.Core.Services
{
    /// <summary>
    /// Commands come from the container, so each has its services.
    /// </summary>
    public class CommandLocator : ICommandLocator
    {
        private readonly Container _container;

        public CommandLocator(Container container)
        {
            _container = container;
        }

        public T GetCommand<T>() where T : class, ICommand
        {
            return _container.GetInstance<T>();
        }
    }
}
