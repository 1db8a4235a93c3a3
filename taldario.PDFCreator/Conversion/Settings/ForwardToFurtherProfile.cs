namespace taldario.PDFCreator.Conversion.Settings
{
    /// <summary>
    /// Hands the result of a queue on to a further queue as a new job.
    /// </summary>
    public class ForwardToFurtherProfile : SettingsBase
    {
        public bool Enabled { get; set; }
        public string ProfileGuid { get; set; } = "";
    }
}
