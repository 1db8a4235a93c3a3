/*
 * Contract for one step run at program start through Execute.
 */
namespace taldario.PDFCreator.Core.Controller.Routing
{
    public interface IStartupAction
    {
        void Execute();
    }
}
