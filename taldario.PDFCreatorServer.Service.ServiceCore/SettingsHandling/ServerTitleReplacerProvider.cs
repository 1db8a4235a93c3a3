/*
 * Builds a new TitleReplacer on each call from the title replacements in the current server
 * settings, so every replacer built after a settings change uses the new replacements.
 */
using taldario.PDFCreator.Conversion.Jobs;

namespace taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling
{
    public class ServerTitleReplacerProvider : ITitleReplacerProvider
    {
        private readonly IServerSettingsProvider _serverSettingsProvider;

        public ServerTitleReplacerProvider(IServerSettingsProvider serverSettingsProvider)
        {
            _serverSettingsProvider = serverSettingsProvider;
        }

        public TitleReplacer BuildTitleReplacer()
        {
            var titleReplacer = new TitleReplacer();
            titleReplacer.AddReplacements(_serverSettingsProvider.Settings.ApplicationSettings.TitleReplacement);

            return titleReplacer;
        }
    }
}
