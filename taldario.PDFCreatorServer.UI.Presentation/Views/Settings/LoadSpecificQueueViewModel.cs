/*
 * Adapts the load-specific-profile view model to the server, where the profiles in an INI file are
 * its queues. The base receives the file-open helper, command locator, current settings and
 * translation updater. This class supplies the override that turns an INI file into profiles and
 * printer mappings, plus queue-worded title and description.
 */
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Services;
using taldario.PDFCreator.Core.SettingsManagement.SettingsLoading;
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreator.UI.Presentation.Assistants;
using taldario.PDFCreator.UI.Presentation.Helper;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings.DebugSettings;
using taldario.PDFCreatorServer.Service.Settings;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.Settings
{
    public class LoadSpecificQueueViewModel : LoadSpecificProfileViewModelBase
    {
        private readonly IIniSettingsLoader _iniSettingsLoader;

        public LoadSpecificQueueViewModel(IIniSettingsLoader iniSettingsLoader,
            IOpenFileInteractionHelper openFileInteractionHelper, ICommandLocator commandLocator,
            ICurrentSettings<ObservableCollection<ConversionProfile>> profilesProvider,
            ICurrentSettings<ApplicationSettings> applicationSettingsProvider,
            IIniSettingsAssistant iniSettingsAssistant,
            ITranslationUpdater translationUpdater)
            : base(openFileInteractionHelper, commandLocator, profilesProvider, applicationSettingsProvider, iniSettingsAssistant, translationUpdater)
        {
            _iniSettingsLoader = iniSettingsLoader;
        }

        protected override (IList<ConversionProfile> profiles, IList<PrinterMapping> printerMappings) LoadFromIniFile(string iniFile)
        {
            // The 'as' cast yields null if the loader returns anything other than ServerSettings,
            // and that leads to the empty result below.
            var settings = _iniSettingsLoader.LoadIniSettings(iniFile) as ServerSettings;

            if (settings != null)
            {
                // Queues are returned in the profiles slot, together with the printer mappings
                // from the file's application settings.
                return (settings.Queues, settings.ApplicationSettings.PrinterMappings);
            }

            return (new List<ConversionProfile>(), new List<PrinterMapping>());
        }

        /// <summary>
        /// Title and description use the queue entries of the inherited Translation object.
        /// </summary>
        public override string Title => Translation.LoadQueuesTitle;

        public override string Description => Translation.LoadSpecificQueues;
    }
}
