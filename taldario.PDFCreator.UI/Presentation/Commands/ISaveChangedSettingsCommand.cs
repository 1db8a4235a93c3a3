/*
 * A command that saves changed settings.
 */
using System.Windows.Input;

namespace taldario.PDFCreator.UI.Presentation.Commands
{
    public interface ISaveChangedSettingsCommand : ICommand
    {
    }
}
