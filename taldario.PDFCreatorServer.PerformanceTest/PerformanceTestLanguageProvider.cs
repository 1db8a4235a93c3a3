/*
 * Fixes the language at English with the invariant culture: every lookup returns the same
 * description and no translation is ever reported. Both container interfaces are served by this
 * one class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using taldario.PDFCreator.Core.Services;
using taldario.PDFCreator.Core.Services.Translation;
using taldario.PDFCreator.Core.SettingsManagementInterface;

namespace taldario.PDFCreatorServer.PerformanceTest
{
    public class PerformanceTestLanguageProvider : IApplicationLanguageProvider, ILanguageProvider
    {
        public event EventHandler<LanguageChangedEventArgs> LanguageChanged;

        public string GetApplicationLanguage()
        {
            return "en";
        }

        /// <summary>
        /// Each read builds a new Language object, so two reads are equal in content but not the
        /// same reference.
        /// </summary>
        public Language CurrentLanguage => new Language
        {
            CommonName = "English",
            CultureInfo = CultureInfo.InvariantCulture,
            Iso2 = "en",
            NativeName = "English"
        };

        public IEnumerable<Language> GetAvailableLanguages()
        {
            return new[] {CurrentLanguage};
        }

        /// <summary>
        /// Always false, whatever language is asked for.
        /// </summary>
        public bool HasTranslation(string language)
        {
            return false;
        }

        public Language FindBestLanguage(CultureInfo culture)
        {
            return CurrentLanguage;
        }

        public Language FindBestLanguage(string language)
        {
            return CurrentLanguage;
        }
    }
}
