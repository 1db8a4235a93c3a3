/*
 * Startup check that succeeds only if pdfcmon.dll exists in the System32 folder under %windir%,
 * falling back to C:\Windows when that variable is unset; otherwise it fails with exit code 31 and
 * marks the failure as retryable.
 */
using System;
using System.IO;
using taldario.PDFCreator.Core.StartupInterface;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Startup
{
    public class PdfcmonCondition : IStartupCondition
    {
        public bool CanRequestUserInteraction { get; }

        public StartupConditionResult Check()
        {
            var systemDirectoryPath = Path.Combine(Environment.GetEnvironmentVariable("windir") ?? @"C:\Windows","System32");
            var pdfcmonPath = Path.Combine(systemDirectoryPath, @"pdfcmon.dll");

            if (!File.Exists(pdfcmonPath))
                return StartupConditionResult.BuildErrorWithMessage(31, "pdfcmon could not be found!", true);

            return StartupConditionResult.BuildSuccess();
        }
    }
}
