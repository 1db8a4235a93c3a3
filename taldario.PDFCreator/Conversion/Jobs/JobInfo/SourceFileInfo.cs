namespace taldario.PDFCreator.Conversion.Jobs.JobInfo
{
    /// <summary>
    /// One spooled file of a print job and what the spooler tells about it.
    /// </summary>
    public class SourceFileInfo
    {
        public string Filename { get; set; } = "";
        public string PrinterName { get; set; } = "";
        public string DocumentTitle { get; set; } = "";
        public string Author { get; set; } = "";
        public string WinStation { get; set; } = "";
        public string ClientComputer { get; set; } = "";
        public int JobId { get; set; }
        public int JobCounter { get; set; }
        public int TotalPages { get; set; }
    }
}
