/*
 * Process exit codes: 0 success, 1 unknown, 2 directory not found.
 */
namespace taldario.PDFCreator.Core.StartupInterface
{
    public enum ExitCode
    {
        Ok = 0,
        Unknown = 1,
        DirectoryNotFound = 2
    }
}
