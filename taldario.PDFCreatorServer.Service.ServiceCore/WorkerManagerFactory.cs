/*
 * Builds WorkerManager instances from a fixed set of services injected once into the factory.
 * Every manager built receives the same service objects but its own new CustomThreadPool, so
 * managers share services and never share a thread pool.
 */
using SystemInterface.IO;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreator.Core.Services.Logging;
using taldario.PDFCreator.Core.Workflow;
using taldario.PDFCreatorServer.Service.ServiceCore.Factories;
using taldario.PDFCreatorServer.Service.ServiceCore.Helper;
using taldario.PDFCreatorServer.Service.ServiceCore.JobProcessing;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.Service.ServiceCore.Threading;
using IThreadPool = taldario.PDFCreatorServer.Service.ServiceCore.Threading.IThreadPool;

namespace taldario.PDFCreatorServer.Service.ServiceCore
{
    public class WorkerManagerFactory : IWorkerManagerFactory
    {
        private readonly IFile _file;
        private readonly IWorkflowFactory _workflowFactory;
        private readonly IServerSettingsProvider _serverSettingsProvider;
        private readonly IErrorHandlingHelper _errorHandlingHelper;
        private readonly IJobCleanUp _jobCleanUp;
        private readonly ILogCollector _logCollector;
        private readonly IServerJobBuilder _serverJobBuilder;
        private readonly IJobInfoDuplicator _jobInfoDuplicator;

        public WorkerManagerFactory(IWorkflowFactory workflowFactory, IFile file, IServerSettingsProvider serverSettingsProvider, IErrorHandlingHelper errorHandlingHelper, IJobCleanUp jobCleanUp, ILogCollector logCollector, IServerJobBuilder serverJobBuilder, IJobInfoDuplicator jobInfoDuplicator)
        {
            _workflowFactory = workflowFactory;
            _file = file;
            _serverSettingsProvider = serverSettingsProvider;
            _errorHandlingHelper = errorHandlingHelper;
            _jobCleanUp = jobCleanUp;
            _logCollector = logCollector;
            _serverJobBuilder = serverJobBuilder;
            _jobInfoDuplicator = jobInfoDuplicator;
        }

        /// <summary>
        /// numberOfWorkers becomes the new pool's MaxThreads: with 4, at most four worker threads
        /// of that manager run at once and a fifth start throws NoWorkerException; with 0 or less,
        /// the first start already throws.
        /// </summary>
        public IWorkerManager BuildWorkerManager(int numberOfWorkers)
        {
            // The arguments follow the order of the WorkerManager constructor, which takes the
            // pool first and then the eight shared services.
            return new WorkerManager(
                new CustomThreadPool(numberOfWorkers),
                _workflowFactory,
                _file,
                _serverSettingsProvider,
                _errorHandlingHelper,
                _jobCleanUp,
                _logCollector,
                _serverJobBuilder,
                _jobInfoDuplicator);
        }
    }
}
