using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreator.Conversion.Jobs.Jobs;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreatorServer.Service.ServiceCore.Helper;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Factories
{
    /// <summary>
    /// Each call builds a new job from the job info and the profile; nothing is shared between
    /// jobs.
    /// </summary>
    public class ServerJobBuilder : IServerJobBuilder
    {
        public Job CreateJob(JobInfo jobInfo, ConversionProfile profile)
        {
            return new Job(jobInfo, profile);
        }
    }
}
