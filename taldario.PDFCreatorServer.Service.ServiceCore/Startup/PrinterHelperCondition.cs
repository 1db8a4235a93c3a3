/*
 * Startup check that succeeds only if PrinterHelper.exe exists in the directory of the running
 * assembly, as reported by the assembly helper, and otherwise fails with exit code 1 and a
 * retryable result.
 */
using System.IO;
using SystemInterface.IO;
using taldario.PDFCreator.Core.StartupInterface;
using taldario.PDFCreator.Utilities;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Startup
{
    public class PrinterHelperCondition : IStartupCondition
    {
        private readonly IAssemblyHelper _assemblyHelper;
        private readonly IFile _file;

        public PrinterHelperCondition(IAssemblyHelper assemblyHelper, IFile file)
        {
            _assemblyHelper = assemblyHelper;
            _file = file;
        }

        public bool CanRequestUserInteraction => false;

        public StartupConditionResult Check()
        {
            var printerHelperPath = Path.Combine(_assemblyHelper.GetAssemblyDirectory(), @"PrinterHelper.exe");

            // The file test goes through the injected IFile, so a substitute can decide the
            // outcome.
            if (!_file.Exists(printerHelperPath))
                return StartupConditionResult.BuildErrorWithMessage(1, printerHelperPath + " is missing.", canRetry: true);

            return StartupConditionResult.BuildSuccess();
        }
    }
}
