/*
 * Backs the settings buttons with a single command: the ISaveChangedSettingsCommand that the
 * command locator supplies at construction. What saving does, and when it is enabled, is up to
 * that command. The texts come from SettingsButtonsTranslation through the translatable base.
 */
using System.Windows.Input;
using Prism.Events;
using Prism.Regions;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Conversion.Settings.GroupPolicies;
using taldario.PDFCreator.Core.Services;
using taldario.PDFCreator.UI.Presentation.Commands;
using taldario.PDFCreator.UI.Presentation.Helper;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings
{
    /// <summary>
    /// The buttons below the settings: save them.
    /// </summary>
    public class CreatorSettingsButtonsViewModel : TranslatableViewModelBase<SettingsButtonsTranslation>
    {
        public CreatorSettingsButtonsViewModel(IGpoSettings gpoSettings, ITranslationUpdater translationUpdater, IEventAggregator eventAggregator, ICommandLocator commandLocator,
            EditionHelper editionHelper, IDispatcher dispatcher, IRegionManager regionManager) : base(translationUpdater)
        {
            // Resolved once, so the property keeps the same command instance for this view model's
            // whole life.
            SaveCommand = commandLocator.GetCommand<ISaveChangedSettingsCommand>();
        }

        public ICommand SaveCommand { get; }
    }
}
