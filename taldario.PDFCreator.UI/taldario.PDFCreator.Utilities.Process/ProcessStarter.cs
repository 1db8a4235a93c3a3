/*
 * Declares ProcessStarter as an IProcessStarter; its class body adds no members.
 */
namespace taldario.PDFCreator.Utilities.Process
{
    public class ProcessStarter : IProcessStarter
    {
    }
}
