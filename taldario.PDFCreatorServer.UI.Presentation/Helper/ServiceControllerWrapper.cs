/*
 * Lets the UI start, stop and watch a Windows service and be told when its status changes. Init
 * must run before Start, Stop or Close: it creates the adapter through the factory and starts a
 * polling timer. Start and Stop raise StatusChanged after issuing the command and after each wait.
 * The timer raises it only when the refreshed status differs from the last one it saw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.ServiceProcess;
using System.Timers;

namespace taldario.PDFCreatorServer.UI.Presentation.Helper
{
    public class ServiceControllerWrapper : IServiceController
    {
        private readonly IServiceFactory _serviceFactory;
        private IServiceControllerAdapter _serviceController;
        private Timer _statusCheckTimer;

        public ServiceControllerStatus Status
        {
            // Before Init, or with no adapter, the status reads as Stopped.
            get => _serviceController?.Status ?? ServiceControllerStatus.Stopped;
            // The status is read-only in practice: any assignment throws.
            set => throw new NotSupportedException();
        }

        public event EventHandler<ServiceStatusChangedEventArgs> StatusChanged;

        private void RaiseStatusChanged()
        {
            StatusChanged?.Invoke(this, new ServiceStatusChangedEventArgs(Status));
        }

        public ServiceControllerWrapper(IServiceFactory serviceFactory)
        {
            _serviceFactory = serviceFactory;
        }

        public void Start()
        {
            _serviceController.Start();
            RaiseStatusChanged();
            // WaitForStatus throws a TimeoutException if Running is not reached within 10 seconds;
            // the second event is then skipped and the exception goes to the caller.
            _serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
            RaiseStatusChanged();
        }

        public void Stop()
        {
            _serviceController.Stop();
            RaiseStatusChanged();

            try
            {
                // Any exception from this wait is swallowed, for example when StopPending is not
                // seen within 10 seconds, so the wait for Stopped still runs.
                _serviceController.WaitForStatus(ServiceControllerStatus.StopPending, TimeSpan.FromSeconds(10));
                RaiseStatusChanged();
            }
            catch (Exception)
            {
            }

            // Stopping may take up to 60 seconds before WaitForStatus throws a TimeoutException to
            // the caller.
            _serviceController.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(60));
            RaiseStatusChanged();
        }

        public void Close()
        {
            _statusCheckTimer?.Dispose();
            _serviceController.Close();
        }

        public IList<string> GetNamesOfInstalledServices()
        {
            // GetServices returns installed services in any state.
            return ServiceController.GetServices()
                .Select(service => service.ServiceName)
                .ToList();
        }

        public void Init(string serviceName)
        {
            _serviceController = _serviceFactory.CreateInstance(serviceName);
            StartStatusCheckTimer();
        }

        private void StartStatusCheckTimer()
        {
            // Any earlier timer is disposed first, so calling Init again leaves only one timer
            // polling.
            _statusCheckTimer?.Dispose();
            var timer = _statusCheckTimer = new Timer();
            // lastStatus lives in the closure, so each timer compares against its own last
            // reading.
            var lastStatus = _serviceController.Status;

            timer.Elapsed += (sender, args) =>
            {
                // Refresh makes the next Status read reflect the service's present state instead
                // of a cached value.
                _serviceController.Refresh();
                if (Status == lastStatus)
                    return;

                lastStatus = Status;
                RaiseStatusChanged();
            };

            // The timer polls every 5000 ms, or 5 seconds. Elapsed runs on a thread-pool thread,
            // so events from the timer arrive off the UI thread.
            timer.Interval = 5000;
            timer.Enabled = true;
        }
    }
}
