/*
 * Exception that carries a numeric exit code beside its message, for a startup condition that
 * failed.
 */
using System;

namespace taldario.PDFCreator.Core.StartupInterface
{
    public class StartupConditionFailedException : Exception
    {
        public StartupConditionFailedException(int exitCode, string message) : base(message)
        {
            ExitCode = exitCode;
        }

        public int ExitCode { get; }
    }
}
