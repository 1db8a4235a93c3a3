/*
 * Wraps a single service controller, exposing its status and its start, stop, close and refresh
 * operations. It can also wait up to a timeout for a target status.
 */
using System;
using System.ServiceProcess;

namespace taldario.PDFCreatorServer.UI.Presentation.Helper
{
    public interface IServiceControllerAdapter
    {
        ServiceControllerStatus Status { get; }

        void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout);

        void Start();

        void Stop();

        void Close();

        /// <summary>
        /// Refresh exists because the status reported by a System.ServiceProcess controller is only
        /// updated when refreshed.
        /// </summary>
        void Refresh();
    }
}
