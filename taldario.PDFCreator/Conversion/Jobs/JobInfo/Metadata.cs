/*
 * Document metadata of a job. Every field starts empty, and JobInfoManager fills every field
 * except Subject and Keywords.
 */
namespace taldario.PDFCreator.Conversion.Jobs.JobInfo
{
    public class Metadata
    {
        public string Title { get; set; } = "";
        public string Author { get; set; } = "";
        public string Subject { get; set; } = "";
        public string Keywords { get; set; } = "";
        public string PrintJobAuthor { get; set; } = "";
        public string PrintJobName { get; set; } = "";
    }
}
