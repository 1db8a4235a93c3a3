namespace taldario.PDFCreator.Conversion.Jobs.JobInfo
{
    public interface IJobInfoDuplicator
    {
        /// <summary>
        /// Builds the job for the rest of a split document: a new .inf beside the old one with the
        /// split document as its only source file.
        /// </summary>
        JobInfo CreateJobInfoForSplitDocument(JobInfo jobInfo, string splitDocument, string outputFileTemplate, int numberOfPages, string profileGuid);
    }
}
