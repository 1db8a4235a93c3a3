/*
 * An async command that prints a test page.
 */
using taldario.Obsidian;

namespace taldario.PDFCreator.UI.Presentation.Commands
{
    public interface IPrintTestPageAsyncCommand : IAsyncCommand
    {
    }
}
