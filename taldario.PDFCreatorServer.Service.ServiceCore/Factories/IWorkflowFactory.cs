/*
 * Declares a factory that returns a conversion workflow on each call.
 */
using taldario.PDFCreator.Core.Workflow;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Factories
{
    public interface IWorkflowFactory
    {
        IConversionWorkflow CreateWorkflow();
    }
}
