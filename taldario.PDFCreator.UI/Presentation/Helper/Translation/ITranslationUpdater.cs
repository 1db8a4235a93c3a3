using System;
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.Helper.Translation
{
    /// <summary>
    /// Sets the translations of view models now and again when the language changes.
    /// </summary>
    public interface ITranslationUpdater
    {
        void RegisterAndSetTranslation(ITranslatableViewModel viewModel);
        void RegisterAndSetTranslation(Action<ITranslationFactory> setTranslation);
    }
}
