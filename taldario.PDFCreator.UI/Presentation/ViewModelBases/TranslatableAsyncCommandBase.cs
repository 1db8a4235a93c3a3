/*
 * Base for translated commands whose work is a Task: subclasses supply CanExecute and
 * ExecuteAsync, and raise CanExecuteChanged through RaiseCanExecuteChanged.
 */
using System;
using System.Threading.Tasks;
using taldario.Obsidian;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.ViewModelBases
{
    public abstract class TranslatableAsyncCommandBase<TTranslation> : TranslatableViewModelBase<TTranslation>, IAsyncCommand where TTranslation : ITranslatable, new()
    {
        protected TranslatableAsyncCommandBase(ITranslationUpdater translationUpdater) : base(translationUpdater)
        {
        }

        public event EventHandler CanExecuteChanged;

        public abstract bool CanExecute(object parameter);

        public abstract Task ExecuteAsync(object parameter);

        /// <summary>
        /// As async void, Execute returns at the first unfinished await; ICommand callers such as
        /// WPF bindings never receive the Task.
        /// </summary>
        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }

        protected void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
