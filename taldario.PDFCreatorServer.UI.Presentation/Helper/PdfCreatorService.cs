/*
 * Starts, stops and watches the Windows service named PDFCreatorServer through an
 * IServiceController, and reports its status to the UI. The constructor binds the controller to
 * that name and subscribes to its status events only when the service is installed; otherwise Init
 * is never called. Start and Stop check the current status first, and on failure log the error and
 * run the matching failure callback. Status notifications and failure callbacks both go through
 * InvokeAndHandleExceptions, which queues them on the dispatcher and logs instead of rethrowing.
 * The async variants run the synchronous methods on a task.
 */
using taldario.PDFCreator.Conversion.Jobs;
using System;
using System.ServiceProcess;
using System.Threading.Tasks;

namespace taldario.PDFCreatorServer.UI.Presentation.Helper
{
    public class PdfCreatorService : IPdfCreatorService
    {
        private const string ServiceName = "PDFCreatorServer";
        private readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
        private readonly IDispatcher _dispatcher;
        private readonly IServiceController _serviceController;
        public event EventHandler<ServiceStatusChangedEventArgs> StatusChanged;

        private ServiceControllerStatus Status => _serviceController.Status;

        public Action StartServiceFailedAction { get; set; }

        public PdfCreatorService(IServiceController serviceController, IDispatcherFactory dispatcherFactory)
        {
            _serviceController = serviceController;
            // The dispatcher is created before the existence check, so it is available even when
            // the service is missing and the constructor returns early.
            _dispatcher = dispatcherFactory.CreateDispatcher();

            // Without the service, the controller is never initialised; with
            // ServiceControllerWrapper, Status then reads as Stopped and no status events arrive.
            if (ServiceExists() is false)
                return;

            _serviceController.Init(ServiceName);
            _serviceController.StatusChanged += (sender, args) =>
            {
                Update(args.Current);
            };
        }

        public void Start()
        {
            // Starting an already running service is a no-op, and the failure callback is not run.
            if (IsRunning())
                return;

            try
            {
                _serviceController.Start();
            }
            catch (Exception exception)
            {
                _logger.Error($"Error while starting service: {exception}");
                // The failure callback is queued on the dispatcher, so it runs after Start has
                // returned, not inside the catch.
                InvokeAndHandleExceptions(() => { StartServiceFailedAction?.Invoke(); });
            }
        }

        public Action StopServiceFailedAction { get; set; }

        public void Stop()
        {
            // Any status other than Running, including StartPending, counts as not running, so
            // Stop does nothing then.
            if (!IsRunning())
                return;

            try
            {
                _serviceController.Stop();
            }
            catch (Exception exception)
            {
                _logger.Error($"Error while stopping service: {exception}");
                InvokeAndHandleExceptions(() => { StopServiceFailedAction?.Invoke(); });
            }
        }

        /// <summary>
        /// Restart checks no status itself and stops, then starts. A failure in either step is only
        /// logged; no failure callback runs.
        /// </summary>
        public void Restart()
        {
            try
            {
                _serviceController.Stop();
                _serviceController.Start();
            }
            catch (Exception exception)
            {
                _logger.Error($"Error while restarting service: {exception}");
            }
        }

        public async Task StartAsync()
        {
            await Task.Factory.StartNew(Start);
        }

        public async Task StopAsync()
        {
            await Task.Factory.StartNew(Stop);
        }

        public async Task RestartAsync()
        {
            // Only a running service is restarted, so RestartAsync on a stopped service does
            // nothing, unlike calling Restart directly.
            if (!IsRunning())
                return;

            await Task.Factory.StartNew(Restart);
        }

        public bool IsRunning()
        {
            return Status == ServiceControllerStatus.Running;
        }

        public bool IsStopped()
        {
            return Status == ServiceControllerStatus.Stopped;
        }

        public void Close()
        {
            _serviceController.Close();
        }

        private void Update(ServiceControllerStatus status)
        {
            // StatusChanged is raised on the dispatcher with the status carried by the
            // controller's event, not a fresh read.
            InvokeAndHandleExceptions(() => StatusChanged?.Invoke(this, new ServiceStatusChangedEventArgs(status)));
        }

        private void InvokeAndHandleExceptions(Action action)
        {
            // BeginInvoke queues the action and returns at once. Exceptions thrown by subscribers
            // or callbacks are logged as warnings there instead of propagating.
            _dispatcher.BeginInvoke(() =>
            {
                try
                {
                    action.Invoke();
                }
                catch (Exception ex)
                {
                    _logger.Warn(ex, "An exception occurred while ");
                }
            });
        }

        public bool ServiceExists()
        {
            // Installed services are listed in any state, so a stopped service counts as existing.
            return _serviceController.GetNamesOfInstalledServices().Contains(ServiceName);
        }
    }
}
