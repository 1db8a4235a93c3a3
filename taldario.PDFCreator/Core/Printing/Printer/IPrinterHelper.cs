namespace taldario.PDFCreator.Core.Printing.Printer
{
    public interface IPrinterHelper : IPrinterProvider
    {
        /// <summary>
        /// A printer name from the base name that Windows allows and that no printer has yet.
        /// </summary>
        string CreateValidPrinterName(string baseName);
    }
}
