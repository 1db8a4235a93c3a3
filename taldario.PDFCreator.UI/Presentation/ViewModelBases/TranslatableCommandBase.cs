/*
 * Base for translated synchronous commands; CanExecuteChanged fires only when a subclass calls
 * RaiseCanExecuteChanged, because nothing here hooks into WPF's CommandManager requery.
 */
using System;
using System.Windows.Input;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.ViewModelBases
{
    public abstract class TranslatableCommandBase<TTranslation> : TranslatableViewModelBase<TTranslation>, ICommand where TTranslation : ITranslatable, new()
    {
        protected TranslatableCommandBase(ITranslationUpdater translationUpdater) : base(translationUpdater)
        {
        }

        public event EventHandler CanExecuteChanged;

        public abstract bool CanExecute(object parameter);

        public abstract void Execute(object parameter);

        /// <summary>
        /// Sends this command as sender with EventArgs.Empty; with no subscribers, nothing happens.
        /// </summary>
        protected void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
