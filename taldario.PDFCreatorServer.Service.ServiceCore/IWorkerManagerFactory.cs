/*
 * Declares a factory that builds a worker manager for a given number of workers.
 */
using taldario.PDFCreatorServer.Service.ServiceCore.JobProcessing;

namespace taldario.PDFCreatorServer.Service.ServiceCore
{
    public interface IWorkerManagerFactory
    {
        IWorkerManager BuildWorkerManager(int numberOfWorkers);
    }
}
