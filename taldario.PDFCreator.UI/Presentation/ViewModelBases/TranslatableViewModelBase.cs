/*
 * Base for view models that hold a translation object, registered with the translation updater and
 * replaced through SetTranslation.
 */
using taldario.Obsidian;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.ViewModelBases
{
    public abstract class TranslatableViewModelBase<TTranslation> : ObservableObject, ITranslatableViewModel where TTranslation : ITranslatable, new()
    {
        protected TranslatableViewModelBase(ITranslationUpdater translationUpdater)
        {
            // Runs after the Translation initializer but before any derived constructor body, so
            // derived fields are still unset at this point.
            translationUpdater.RegisterAndSetTranslation(this);
        }

        public TTranslation Translation { get; private set; } = new TTranslation();

        public void SetTranslation(ITranslationFactory translationFactory)
        {
            // Raising Translation before OnTranslationChanged lets overrides already read the new
            // texts.
            Translation = translationFactory.UpdateOrCreateTranslation(Translation);
            RaisePropertyChanged(nameof(Translation));
            OnTranslationChanged();
        }

        protected virtual void OnTranslationChanged()
        {
        }
    }
}
