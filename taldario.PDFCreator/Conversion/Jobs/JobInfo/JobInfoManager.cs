using System.IO;
using System.Linq;

namespace taldario.PDFCreator.Conversion.Jobs.JobInfo
{
    /// <summary>
    /// Reads a job from its .inf and fills its metadata; the title goes through the title replacements.
    /// </summary>
    public class JobInfoManager : IJobInfoManager
    {
        private readonly ITitleReplacerProvider _titleReplacerProvider;
        private readonly SystemInterface.IO.IFile _file;

        /// <param name="file">Checks that the .inf exists; null reads through the file system itself.</param>
        public JobInfoManager(ITitleReplacerProvider titleReplacerProvider, SystemInterface.IO.IFile file)
        {
            _titleReplacerProvider = titleReplacerProvider;
            _file = file ?? new SystemWrapper.IO.FileWrap();
        }

        public JobInfo ReadFromInfFile(string infFile)
        {
            if (!_file.Exists(infFile))
                throw new FileNotFoundException("The job file is missing.", infFile);
            var jobInfo = new JobInfo(infFile);
            var first = jobInfo.SourceFiles.FirstOrDefault() ?? new SourceFileInfo();
            jobInfo.Metadata = new Metadata
            {
                PrintJobName = first.DocumentTitle,
                PrintJobAuthor = first.Author,
                Author = first.Author,
                Title = _titleReplacerProvider.BuildTitleReplacer().ReplaceTitle(first.DocumentTitle)
            };
            return jobInfo;
        }

        public void SaveToInfFile(JobInfo jobInfo)
        {
            jobInfo.SaveInf(jobInfo.InfFile);
        }
    }
}
