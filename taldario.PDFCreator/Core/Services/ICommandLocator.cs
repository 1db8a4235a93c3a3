/*
 * Contract to get a command instance of the requested type.
 */
using System.Windows.Input;

namespace taldario.PDFCreator.Core.Services
{
    public interface ICommandLocator
    {
        T GetCommand<T>() where T : class, ICommand;
    }
}
