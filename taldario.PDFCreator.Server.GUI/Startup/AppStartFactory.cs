/*
 * Picks which application start to run from the command-line arguments. An ExportSettings argument
 * with a value selects the settings export start, and anything else gets the normal AppStart, both
 * resolved through the injected resolver.
 */
using NLog;
using taldario.PDFCreator.Core.Startup;
using taldario.PDFCreator.Core.StartupInterface;
using taldario.PDFCreator.Server.GUI.Services;
using taldario.PDFCreator.Utilities;

namespace taldario.PDFCreator.Server.GUI.Startup
{
    internal class AppStartFactory
    {
        private readonly IAppStartResolver _appStartResolver;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public AppStartFactory(SimpleInjectorAppStartResolver resolver)
        {
            // The constructor takes the concrete SimpleInjector resolver but stores it only as the
            // IAppStartResolver interface.
            _appStartResolver = resolver;
        }

        public IAppStart CreateApplicationStart(string[] commandLineArgs)
        {
            var commandLineParser = new CommandLineParser(commandLineArgs);

            if (commandLineParser.HasArgumentWithValue("ExportSettings"))
            {
                var exportSettingsAppStart = _appStartResolver.ResolveAppStart<ExportSettingsAppStart>();
                // The export folder is assigned after the instance is resolved, because Run
                // combines it into the output file path.
                exportSettingsAppStart.ExportSettingsPath = commandLineParser.GetArgument("ExportSettings");

                return exportSettingsAppStart;
            }

            return _appStartResolver.ResolveAppStart<AppStart>();
        }
    }
}
