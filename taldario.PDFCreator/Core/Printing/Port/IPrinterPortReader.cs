namespace taldario.PDFCreator.Core.Printing.Port
{
    public interface IPrinterPortReader
    {
        /// <summary>
        /// Null when the port does not exist.
        /// </summary>
        PrinterPort ReadPrinterPort(string portName);
    }
}
