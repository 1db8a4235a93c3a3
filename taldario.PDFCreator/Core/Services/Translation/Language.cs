/*
 * Data for one language: its English and native names, two-letter code and culture.
 */
using System.Globalization;

namespace taldario.PDFCreator.Core.Services.Translation
{
    public class Language
    {
        public string CommonName { get; set; }
        public string NativeName { get; set; }
        public string Iso2 { get; set; }
        public CultureInfo CultureInfo { get; set; }
    }
}
