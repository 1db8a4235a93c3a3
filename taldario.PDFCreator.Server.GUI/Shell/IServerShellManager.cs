/*
 * Declares showing the main shell for a startup routine and bringing it to front.
 */
using taldario.PDFCreator.Core.Controller.Routing;

namespace taldario.PDFCreator.Server.GUI.Shell
{
    public interface IServerShellManager
    {
        void ShowMainShell(StartupRoutine routine);
        void MainShellToFront();
    }
}
