namespace taldario.PDFCreator.Core.Printing.Printer
{
    /// <summary>
    /// The names the product's printers are given; registered, nothing asks it yet.
    /// </summary>
    public interface IPDFCreatorNameProvider
    {
    }
}
