/*
 * Declares a single parameterless Init hook to run during startup.
 */
namespace taldario.PDFCreator.Server.GUI
{
    public interface IStartupInitializer
    {
        void Init();
    }
}
