namespace taldario.PDFCreator.Conversion.Settings.Enums
{
    public enum OutputFormat
    {
        Pdf,
        PdfA1B,
        PdfA2B,
        PdfX,
        Png,
        Jpeg,
        Tif,
        Txt
    }

    public enum AutoSaveExistingFileBehaviour
    {
        AppendIndex,
        Overwrite
    }

    public enum SelectPrinter
    {
        DefaultPrinter,
        SelectedPrinter,
        AskUser,
        NoPrinterSelection
    }

    public enum LoggingLevel
    {
        Error,
        Warn,
        Info,
        Debug,
        Trace
    }

    public enum UpdateInterval
    {
        Never,
        Daily,
        Weekly,
        Monthly
    }

    public enum ReplacementType
    {
        Replace,
        Start,
        End,
        RegEx
    }
}

namespace taldario.PDFCreatorServer.UI.Presentation.Views.History
{
    /// <summary>
    /// The columns of the job history that a search can look in.
    /// </summary>
    public enum TableColumns
    {
        Filename,
        Directory,
        Title,
        Author,
        Subject,
        Keywords,
        PrintJobName,
        PrintJobAuthor,
        ComputerName,
        Format
    }
}
