using System.Collections.Generic;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;

namespace taldario.PDFCreator.Core.Workflow
{
    public interface IJobCleanUp
    {
        /// <summary>
        /// Deletes what a job leaves behind: its temp folder, its source files and its .inf.
        /// </summary>
        void DoCleanUp(string jobTempFolder, IList<SourceFileInfo> sourceFiles, string infFile);
    }
}
