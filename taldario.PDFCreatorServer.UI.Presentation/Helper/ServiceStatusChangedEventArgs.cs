/*
 * Carries the service status reported with each status change event; Current is set once in the
 * constructor.
 */
using System;
using System.ServiceProcess;

namespace taldario.PDFCreatorServer.UI.Presentation.Helper
{
    public class ServiceStatusChangedEventArgs : EventArgs
    {
        public ServiceControllerStatus Current { get; }

        public ServiceStatusChangedEventArgs(ServiceControllerStatus current)
        {
            Current = current;
        }
    }
}
