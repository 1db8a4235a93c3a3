namespace taldario.PDFCreator.Core.Printing.Printer
{
    /// <summary>
    /// All printers of the system; registered, nothing asks it yet.
    /// </summary>
    public interface ISystemPrinterProvider
    {
    }
}
