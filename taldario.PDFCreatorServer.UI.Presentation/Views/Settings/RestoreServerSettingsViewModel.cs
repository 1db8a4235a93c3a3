/*
 * Restores the server's default settings for the shared restore-settings UI. The base class
 * receives the interaction request, translations and group policy settings. This class overrides
 * only the restore step, which builds defaults from the current server settings and hands them to
 * the server settings provider.
 */
using taldario.Obsidian.Trigger;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Conversion.Settings.GroupPolicies;
using taldario.PDFCreator.Core.SettingsManagement.DefaultSettings;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings.DebugSettings;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.Service.Settings;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.Settings
{
    public class RestoreServerSettingsViewModel : RestoreSettingsViewModelBase
    {
        private readonly IServerSettingsProvider _serverSettingsProvider;
        private readonly IDefaultSettingsBuilder _defaultSettingsBuilder;

        public RestoreServerSettingsViewModel(IInteractionRequest request, ITranslationUpdater translationUpdater,
            IGpoSettings gpoSettings, IServerSettingsProvider serverSettingsProvider,
            IDefaultSettingsBuilder defaultSettingsBuilder)
            : base(request, translationUpdater, gpoSettings)
        {
            _serverSettingsProvider = serverSettingsProvider;
            _defaultSettingsBuilder = defaultSettingsBuilder;
        }

        protected override void RestoreDefaultSettings()
        {
            // The current settings are the builder's input. The result is cast to ServerSettings,
            // so a builder that returns another type throws InvalidCastException before anything
            // is updated.
            var defaultSettings = _defaultSettingsBuilder.CreateDefaultSettings(_serverSettingsProvider.Settings);
            _serverSettingsProvider.UpdateSettings((ServerSettings) defaultSettings);
        }
    }
}
