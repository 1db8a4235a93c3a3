/*
 * Creates the IDispatcher instances through which actions are queued with BeginInvoke.
 */
namespace taldario.PDFCreator.Conversion.Jobs
{
    public interface IDispatcherFactory
    {
        IDispatcher CreateDispatcher();
    }
}
