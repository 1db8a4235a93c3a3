/*
 * Reads a JobInfo from an .inf file, and writes a JobInfo back to its own InfFile.
 */
namespace taldario.PDFCreator.Conversion.Jobs.JobInfo
{
    public interface IJobInfoManager
    {
        JobInfo ReadFromInfFile(string infFile);
        void SaveToInfFile(JobInfo jobInfo);
    }
}
