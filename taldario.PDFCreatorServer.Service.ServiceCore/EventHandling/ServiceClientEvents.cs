/*
 * Implements the client event set: each Raise method invokes its event with this instance as the
 * sender. The null-conditional invoke turns raising an event with no subscribers into a no-op.
 * Handlers run synchronously on the caller's thread in subscription order, so an exception in one
 * handler reaches the Raise caller and skips the handlers after it.
 */
using System;

namespace taldario.PDFCreatorServer.Service.ServiceCore.EventHandling
{
    public class ServiceClientEvents : IServiceClientEvents
    {
        public event EventHandler<InformJobArgs> JobStarted;
        public event EventHandler<InformJobArgs> JobFinished;
        public event EventHandler<InformJobArgs> JobFailed;

        public event EventHandler ServiceStarted;
        public event EventHandler ServiceStopped;
        public event EventHandler<InformJobArgs> ServiceConnected;

        public event EventHandler<bool> ConnectionChanged;

        public event EventHandler RequestReloadSettings;

        public void RaiseJobStarted(InformJobArgs args)
        {
            // The same args instance, with its job sequence, is handed to every handler.
            JobStarted?.Invoke(this, args);
        }

        public void RaiseJobFinished(InformJobArgs args)
        {
            JobFinished?.Invoke(this, args);
        }

        public void RaiseJobFailed(InformJobArgs args)
        {
            JobFailed?.Invoke(this, args);
        }

        public void RaiseServiceStarted()
        {
            ServiceStarted?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseServiceStopped()
        {
            ServiceStopped?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseServiceConnected(InformJobArgs args)
        {
            ServiceConnected?.Invoke(this, args);
        }

        public void RaiseConnectionChanged(bool isConnected)
        {
            ConnectionChanged?.Invoke(this, isConnected);
        }

        public void RaiseRequestReloadSettings()
        {
            RequestReloadSettings?.Invoke(this, EventArgs.Empty);
        }
    }
}
