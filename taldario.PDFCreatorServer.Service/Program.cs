/*
 * Starts the Windows service process by handing the service instance to ServiceBase.Run.
 */
using System.ServiceProcess;

namespace taldario.PDFCreatorServer.Service
{
    internal static class Program
    {
        private static void Main()
        {
            ServiceBase.Run(new PdfCreatorServerService());
        }
    }
}
