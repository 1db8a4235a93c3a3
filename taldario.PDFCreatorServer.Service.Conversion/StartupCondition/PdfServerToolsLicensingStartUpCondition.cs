/*
 * Startup check that passes only when some saved activation from the license checker still holds a
 * valid license. Otherwise it logs a warning and returns an error result with code 1 and the same
 * text.
 */
using NLog;
using taldario.LicenseValidator.Interface;
using taldario.PDFCreator.Core.StartupInterface;

namespace taldario.PDFCreatorServer.Service.ServiceCore.StartupCondition
{
    /// <summary>
    /// The server's tools run under the server's license: fails while there is no valid activation.
    /// </summary>
    public class PdfServerToolsLicensingStartUpCondition : IStartupCondition
    {
        private readonly ILicenseChecker _licenseChecker;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public PdfServerToolsLicensingStartUpCondition(ILicenseChecker licenseChecker)
        {
            _licenseChecker = licenseChecker;
        }

        /// <summary>
        /// False, because the check runs with no user to ask, so it can only report its result.
        /// </summary>
        public bool CanRequestUserInteraction => false;

        public StartupConditionResult Check()
        {
            if (_licenseChecker.GetSavedActivation().Exists(a => a.IsLicenseStillValid()))
                return StartupConditionResult.BuildSuccess();
            _logger.Warn("There is no valid license for the PDFCreator Server tools.");
            return StartupConditionResult.BuildErrorWithMessage(1, "There is no valid license for the PDFCreator Server tools.");
        }
    }
}
