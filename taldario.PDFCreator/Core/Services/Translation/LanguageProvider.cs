using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace taldario.PDFCreator.Core.Services.Translation
{
    /// <summary>
    /// The languages the programs are written in; the best language for a culture is the one of
    /// its language, else English.
    /// </summary>
    public class LanguageProvider : ILanguageProvider
    {
        public IEnumerable<Language> GetAvailableLanguages()
        {
            return new[] { "en", "de" }.Select(iso2 =>
            {
                var culture = CultureInfo.GetCultureInfo(iso2);
                return new Language { Iso2 = iso2, CultureInfo = culture, CommonName = culture.EnglishName, NativeName = culture.NativeName };
            });
        }

        public Language FindBestLanguage(CultureInfo culture)
        {
            var languages = GetAvailableLanguages().ToList();
            return languages.FirstOrDefault(l => l.Iso2 == culture.TwoLetterISOLanguageName) ?? languages.First();
        }
    }
}
