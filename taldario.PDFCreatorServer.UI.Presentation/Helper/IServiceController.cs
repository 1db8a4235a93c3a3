/*
 * Wraps a service that is set up by name through Init. It exposes a readable and writable status,
 * raises an event on status changes, starts, stops and closes the service, and lists the names of
 * installed services.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;

namespace taldario.PDFCreatorServer.UI.Presentation.Helper
{
    public interface IServiceController
    {
        ServiceControllerStatus Status { get; set; }

        event EventHandler<ServiceStatusChangedEventArgs> StatusChanged;

        void Start();

        void Stop();

        void Close();

        IList<string> GetNamesOfInstalledServices();

        void Init(string serviceName);
    }
}
