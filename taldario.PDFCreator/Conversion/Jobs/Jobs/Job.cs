using System.Collections.Generic;
using taldario.PDFCreator.Conversion.Settings;

namespace taldario.PDFCreator.Conversion.Jobs.Jobs
{
    /// <summary>
    /// A job on its way through the conversion: its job info, the queue's profile and the files it
    /// produced.
    /// </summary>
    public class Job
    {
        public Job(JobInfo.JobInfo jobInfo, ConversionProfile profile)
        {
            JobInfo = jobInfo;
            Profile = profile;
        }

        public JobInfo.JobInfo JobInfo { get; set; }
        public ConversionProfile Profile { get; set; }

        /// <summary>
        /// Full path of the first output file, as composed before the conversion.
        /// </summary>
        public string OutputFileTemplate { get; set; } = "";
        public List<string> OutputFiles { get; set; } = new List<string>();
        public string JobTempFolder { get; set; } = "";
        public string JobTempOutputFolder { get; set; } = "";

        /// <summary>
        /// Set when the job has been converted; NumberOfPages then holds its pages.
        /// </summary>
        public bool Completed { get; set; }
        public int NumberOfPages { get; set; }
    }
}
