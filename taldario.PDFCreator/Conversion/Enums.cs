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
