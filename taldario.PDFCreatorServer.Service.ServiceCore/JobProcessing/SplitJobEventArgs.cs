/*
 * Carries a split-off job and the profile to process it with from WorkerManager.SplitJobCreated to
 * its subscribers.
 */
using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreator.Conversion.Settings;
using System;

namespace taldario.PDFCreatorServer.Service.ServiceCore.JobProcessing
{
    public class SplitJobEventArgs : EventArgs
    {
        public SplitJobEventArgs(JobInfo jobInfo, ConversionProfile profile)
        {
            JobInfo = jobInfo;
            Profile = profile;
        }

        public JobInfo JobInfo { get; }
        public ConversionProfile Profile { get; }
    }
}
