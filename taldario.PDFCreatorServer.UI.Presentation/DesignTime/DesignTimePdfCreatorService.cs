/*
 * Stands in for the service controller at design time. It always reports an existing service that
 * is stopped, and most of its operations do nothing.
 */
using taldario.PDFCreatorServer.UI.Presentation.Helper;
using System;
using System.ServiceProcess;
using System.Threading.Tasks;

namespace taldario.PDFCreatorServer.UI.Presentation.DesignTime
{
    public class DesignTimePdfCreatorService : IPdfCreatorService
    {
        public event EventHandler<ServiceStatusChangedEventArgs> StatusChanged;
        /// <summary>
        /// Start only raises StatusChanged with Stopped, so listeners see the service stay stopped.
        /// </summary>
        public void Start()
        { StatusChanged?.Invoke(this, new ServiceStatusChangedEventArgs(ServiceControllerStatus.Stopped)); }

        public void Stop()
        { }

        public void Restart()
        { }

        public Task StartAsync()
        {
            return new Task(() => { });
        }

        public Task StopAsync()
        {
            return new Task(() => { });
        }

        public Task RestartAsync()
        {
            return new Task(() => { });
        }

        /// <summary>
        /// IsRunning, IsStopped and ServiceExists return fixed values regardless of any calls.
        /// </summary>
        public bool IsRunning()
        {
            return false;
        }

        public bool IsStopped()
        {
            return true;
        }

        public void Close()
        { }

        public void InitServiceControllerIfServiceExists()
        { }

        public Action StartServiceFailedAction { get; set; }
        public Action StopServiceFailedAction { get; set; }
        public bool ServiceExists()
        {
            return true;
        }
    }
}
