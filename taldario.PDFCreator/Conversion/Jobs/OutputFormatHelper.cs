/*
 * Maps an OutputFormat to the extension of its output files, including the leading dot.
 */
using taldario.PDFCreator.Conversion.Settings.Enums;

namespace taldario.PDFCreator.Conversion.Jobs
{
    /// <summary>
    /// File extensions of the output formats.
    /// </summary>
    public class OutputFormatHelper
    {
        public string GetExtension(OutputFormat format)
        {
            switch (format)
            {
                case OutputFormat.Png: return ".png";
                case OutputFormat.Jpeg: return ".jpg";
                case OutputFormat.Tif: return ".tif";
                case OutputFormat.Txt: return ".txt";
                // Pdf, PdfA1B, PdfA2B and PdfX all fall through to here and get .pdf, as any
                // unlisted value would.
                default: return ".pdf";
            }
        }
    }
}
