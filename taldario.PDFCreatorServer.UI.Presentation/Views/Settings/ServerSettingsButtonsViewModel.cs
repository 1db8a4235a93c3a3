/*
 * Gives the server settings window its button bar by reusing CreatorSettingsButtonsViewModel
 * unchanged. ServerSettingsButtonsView takes this type in its constructor, and all seven
 * dependencies go to the base in the same order.
 */
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Conversion.Settings.GroupPolicies;
using taldario.PDFCreator.Core.Services;
using taldario.PDFCreator.UI.Presentation.Helper;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings;
using Prism.Events;
using Prism.Regions;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.Settings
{
    public class ServerSettingsButtonsViewModel : CreatorSettingsButtonsViewModel
    {
        public ServerSettingsButtonsViewModel(IGpoSettings gpoSettings, ITranslationUpdater translationUpdater,
            IEventAggregator eventAggregator, ICommandLocator commandLocator, EditionHelper editionHelper,
            IDispatcher dispatcher,
            IRegionManager regionManager)
            : base(gpoSettings, translationUpdater, eventAggregator, commandLocator, editionHelper, dispatcher,
                regionManager)
        {
        }
    }
}
