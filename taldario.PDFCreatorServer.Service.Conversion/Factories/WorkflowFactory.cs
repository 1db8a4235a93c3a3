using System;
using taldario.PDFCreator.Core.Workflow;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Factories
{
    /// <summary>
    /// Each workflow is new, with the shared services of the server.
    /// </summary>
    public class WorkflowFactory : IWorkflowFactory
    {
        private readonly Func<IConversionWorkflow> _createWorkflow;

        public WorkflowFactory(Func<IConversionWorkflow> createWorkflow)
        {
            _createWorkflow = createWorkflow;
        }

        public IConversionWorkflow CreateWorkflow()
        {
            return _createWorkflow();
        }
    }
}
