/*
 * Deletes a job's temp folder with its contents, every source file that still exists and the .inf
 * file, then the .inf's folder if nothing is left in it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;

namespace taldario.PDFCreator.Core.Workflow
{
    public class JobCleanUp : IJobCleanUp
    {
        public virtual void DoCleanUp(string jobTempFolder, IList<SourceFileInfo> sourceFiles, string infFile)
        {
            // Each existence check lets items that are already gone be skipped.
            if (!string.IsNullOrEmpty(jobTempFolder) && Directory.Exists(jobTempFolder))
                Directory.Delete(jobTempFolder, true);
            foreach (var sourceFile in sourceFiles.Where(s => File.Exists(s.Filename)))
                File.Delete(sourceFile.Filename);
            if (File.Exists(infFile))
                File.Delete(infFile);
            // The spool folder of the job goes too once it is empty.
            var infFolder = Path.GetDirectoryName(infFile);
            // Only an empty folder is removed; a non-recursive Directory.Delete would throw on a
            // folder that still holds entries.
            if (!string.IsNullOrEmpty(infFolder) && Directory.Exists(infFolder) && !Directory.EnumerateFileSystemEntries(infFolder).Any())
                Directory.Delete(infFolder);
        }
    }
}
