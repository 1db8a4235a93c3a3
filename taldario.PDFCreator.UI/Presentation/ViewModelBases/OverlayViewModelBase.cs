/*
 * Base for dialog view models that receive a typed interaction and a callback that ends it.
 * SetInteraction stores both, announces the new Interaction and then calls
 * HandleInteractionObjectChanged, where subclasses fill in their state. FinishInteraction later
 * runs the callback.
 */
using System;
using taldario.Obsidian.Interaction;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.ViewModelBases
{
    /// <summary>
    /// The view model of a dialog: it is given its interaction, fills it in and ends it.
    /// </summary>
    public abstract class OverlayViewModelBase<TInteraction, TTranslation> : TranslatableViewModelBase<TTranslation>, IInteractionAware
        where TInteraction : IInteraction where TTranslation : ITranslatable, new()
    {
        private Action _finish;

        protected OverlayViewModelBase(ITranslationUpdater translationUpdater) : base(translationUpdater)
        {
        }

        public TInteraction Interaction { get; private set; }

        public abstract string Title { get; }

        public void SetInteraction(IInteraction interaction, Action finish)
        {
            // Throws InvalidCastException when the host passes an interaction of another type.
            Interaction = (TInteraction)interaction;
            _finish = finish;
            RaisePropertyChanged(nameof(Interaction));
            HandleInteractionObjectChanged();
        }

        /// <summary>
        /// Does nothing until SetInteraction has supplied a callback.
        /// </summary>
        protected void FinishInteraction() => _finish?.Invoke();

        protected virtual void HandleInteractionObjectChanged()
        {
        }
    }
}
