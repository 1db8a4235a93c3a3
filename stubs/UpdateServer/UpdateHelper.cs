// Stand-in for the maker's update server, which is not rebuilt: the update check asks no server
// and finds no new version.
using System.Threading.Tasks;
using NLog;
using taldario.PDFCreator.UI.Presentation.Helper;

namespace taldario.PDFCreator.UI.Presentation.Helper
{
    public class UpdateHelper : IUpdateHelper
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public Task UpdateCheckAsync(bool updateSettings)
        {
            _logger.Info("There is no update server: no new version.");
            return Task.CompletedTask;
        }
    }
}
