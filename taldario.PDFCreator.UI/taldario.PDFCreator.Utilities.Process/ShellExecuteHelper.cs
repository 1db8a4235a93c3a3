/*
 * Declares ShellExecuteHelper as an IShellExecuteHelper; its class body adds no members.
 */
namespace taldario.PDFCreator.Utilities.Process
{
    public class ShellExecuteHelper : IShellExecuteHelper
    {
    }
}
