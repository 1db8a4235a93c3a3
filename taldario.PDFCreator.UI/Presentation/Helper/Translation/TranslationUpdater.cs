/*
 * Keeps every translation setter it is given and runs each one at once with the factory. The list
 * is guarded by a lock, but the setter itself runs outside the lock.
 */
using System;
using System.Collections.Generic;
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.Helper.Translation
{
    public class TranslationUpdater : ITranslationUpdater
    {
        private readonly ITranslationFactory _translationFactory;
        private readonly List<Action<ITranslationFactory>> _registered = new List<Action<ITranslationFactory>>();

        public TranslationUpdater(ITranslationFactory translationFactory)
        {
            _translationFactory = translationFactory;
        }

        public void RegisterAndSetTranslation(ITranslatableViewModel viewModel)
        {
            RegisterAndSetTranslation(viewModel.SetTranslation);
        }

        public void RegisterAndSetTranslation(Action<ITranslationFactory> setTranslation)
        {
            // A setter is added before it runs, so it stays registered even if it throws.
            // Registering the same one twice adds it twice.
            lock (_registered)
                _registered.Add(setTranslation);
            setTranslation(_translationFactory);
        }
    }
}
