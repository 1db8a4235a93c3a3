/*
 * Exposes the test-page command to the view. The command locator supplies the
 * IPrintTestPageAsyncCommand once, at construction, and this view model adds only its translation.
 * What the command prints, and when it may run, is decided by that command.
 */
using System.Windows.Input;
using taldario.PDFCreator.Core.Services;
using taldario.PDFCreator.UI.Presentation.Commands;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Profiles
{
    /// <summary>
    /// The button that prints a test page with the selected queue.
    /// </summary>
    public class WorkflowEditorTestPageUserControlViewModel : TranslatableViewModelBase<TestPageTranslation>
    {
        public WorkflowEditorTestPageUserControlViewModel(ITranslationUpdater translationUpdater, ICommandLocator commandLocator) : base(translationUpdater)
        {
            TestPageCommand = commandLocator.GetCommand<IPrintTestPageAsyncCommand>();
        }

        public ICommand TestPageCommand { get; }
    }
}
