using Translatable;

namespace taldario.PDFCreator.UI.Presentation.Helper.Translation
{
    /// <summary>
    /// Takes the texts of the current language from the factory.
    /// </summary>
    public interface ITranslatableViewModel
    {
        void SetTranslation(ITranslationFactory translationFactory);
    }
}
