/*
 * Declares a list of running jobs that can be added to, removed from and exported as JSON.
 */
using taldario.PDFCreator.Conversion.Jobs.Jobs;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Helper
{
    public interface IRunningJobsTracker
    {
        void AddJob(Job job);
        void RemoveJob(Job job);
        string GenerateJobArrayAsJson();
    }
}
