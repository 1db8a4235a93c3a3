/*
 * Translations for the designer. Each setter runs once with the same factory, and nothing is kept
 * for a later language change.
 */
using System;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.DesignTime.Helper
{
    /// <summary>
    /// For the designer: the English texts.
    /// </summary>
    public class DesignTimeTranslationUpdater : ITranslationUpdater
    {
        private readonly ITranslationFactory _translationFactory = new TranslationFactory(null);

        public void RegisterAndSetTranslation(ITranslatableViewModel viewModel) => viewModel.SetTranslation(_translationFactory);

        public void RegisterAndSetTranslation(Action<ITranslationFactory> setTranslation) => setTranslation(_translationFactory);
    }
}
