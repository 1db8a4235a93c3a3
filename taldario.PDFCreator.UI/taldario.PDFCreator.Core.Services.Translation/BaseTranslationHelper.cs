namespace taldario.PDFCreator.Core.Services.Translation
{
    /// <summary>
    /// Keeps the language of the GUI; the English texts are built into the translations.
    /// </summary>
    public class BaseTranslationHelper
    {
        public string CurrentLanguage { get; private set; }

        public void InitTranslator(string language)
        {
            CurrentLanguage = string.IsNullOrWhiteSpace(language) ? "en" : language;
        }
    }
}
