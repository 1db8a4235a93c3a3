using System.Windows.Input;
using taldario.PDFCreator.Core.Services;

namespace taldario.PDFCreator.UI.Presentation.DesignTime
{
    /// <summary>
    /// For the designer: no commands.
    /// </summary>
    public class DesignTimeCommandLocator : ICommandLocator
    {
        public T GetCommand<T>() where T : class, ICommand => null;
    }
}
