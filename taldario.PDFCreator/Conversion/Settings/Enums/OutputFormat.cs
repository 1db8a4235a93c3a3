/*
 * Output formats; OutputFormatHelper gives all four PDF variants .pdf.
 */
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
}
