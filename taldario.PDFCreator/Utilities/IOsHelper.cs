/*
 * Exposes one flag: whether the running operating system is 64-bit.
 */
namespace taldario.PDFCreator.Utilities
{
    public interface IOsHelper
    {
        bool Is64BitOperatingSystem { get; }
    }
}
