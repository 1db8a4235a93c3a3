/*
 * Builds the job for the rest of a split document and writes it to a new .inf next to the
 * original. The new job copies the spooler details of the original's first source file, shares the
 * same Metadata object, and counts only the split document's pages.
 */
using System.IO;
using System.Linq;

namespace taldario.PDFCreator.Conversion.Jobs.JobInfo
{
    public class JobInfoDuplicator : IJobInfoDuplicator
    {
        public JobInfo CreateJobInfoForSplitDocument(JobInfo jobInfo, string splitDocument, string outputFileTemplate, int numberOfPages, string profileGuid)
        {
            // First throws when the job has no source files; details from any later source files
            // are not carried over.
            var original = jobInfo.SourceFiles.First();
            var folder = Path.GetDirectoryName(Path.GetFullPath(jobInfo.InfFile));
            // Example: C:\spool\job.inf gives C:\spool\job_split.inf, in the same folder as the
            // original.
            var infFile = Path.Combine(folder, Path.GetFileNameWithoutExtension(jobInfo.InfFile) + "_split.inf");
            var splitJobInfo = new JobInfo
            {
                SourceFiles =
                {
                    new SourceFileInfo
                    {
                        // Stored as given; when JobInfo reads the file back, a relative name is
                        // combined with the folder of the .inf.
                        Filename = splitDocument,
                        PrinterName = original.PrinterName,
                        DocumentTitle = original.DocumentTitle,
                        Author = original.Author,
                        WinStation = original.WinStation,
                        ClientComputer = original.ClientComputer,
                        JobId = original.JobId,
                        JobCounter = original.JobCounter,
                        TotalPages = numberOfPages
                    }
                },
                Metadata = jobInfo.Metadata,
                TotalPages = numberOfPages
            };
            // The finished job's clean-up may have removed its folder.
            Directory.CreateDirectory(folder);
            // SaveInf also sets InfFile on the new job, so the returned object refers to the file
            // just written.
            splitJobInfo.SaveInf(infFile);
            return splitJobInfo;
        }
    }
}
