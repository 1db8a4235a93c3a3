/*
 * Declares the step that turns job information and a conversion profile into a job.
 */
using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreator.Conversion.Jobs.Jobs;
using taldario.PDFCreator.Conversion.Settings;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Helper
{
    public interface IServerJobBuilder
    {
        Job CreateJob(JobInfo jobInfo, ConversionProfile profile);
    }
}
