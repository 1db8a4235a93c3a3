namespace taldario.PDFCreator.Conversion.Settings
{
    /// <summary>
    /// The program that opens an output format.
    /// </summary>
    public class DefaultViewer
    {
        public Enums.OutputFormat OutputFormat { get; set; }
        public string Path { get; set; } = "";
    }
}
