/*
 * Gives the settings buttons their two commands. Saving comes from the command locator as
 * ISaveChangedSettingsCommand; cancelling calls Reset(true) on the current settings provider and
 * ignores the command parameter.
 */
using System.Windows.Input;
using taldario.Obsidian;
using taldario.PDFCreator.Core.Services;
using taldario.PDFCreator.UI.Presentation.Commands;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.Shared
{
    /// <summary>
    /// Save or drop the changed settings.
    /// </summary>
    public class SaveCancelButtonsViewModel : TranslatableViewModelBase<Settings.SettingsButtonsTranslation>
    {
        public SaveCancelButtonsViewModel(ITranslationUpdater translationUpdater, ICommandLocator commandLocator, ICurrentSettingsProvider currentSettingsProvider)
            : base(translationUpdater)
        {
            // Taken from the container through the locator; this view model never builds or
            // configures the save command itself.
            SaveCommand = commandLocator.GetCommand<ISaveChangedSettingsCommand>();
            CancelCommand = new DelegateCommand(_ => currentSettingsProvider.Reset(true));
        }

        public ICommand SaveCommand { get; }
        public ICommand CancelCommand { get; }
    }
}
