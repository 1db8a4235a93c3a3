/*
 * Contract to list the available languages and pick the best one for a culture.
 */
using System.Collections.Generic;
using System.Globalization;

namespace taldario.PDFCreator.Core.Services.Translation
{
    public interface ILanguageProvider
    {
        IEnumerable<Language> GetAvailableLanguages();
        Language FindBestLanguage(CultureInfo culture);
    }
}
