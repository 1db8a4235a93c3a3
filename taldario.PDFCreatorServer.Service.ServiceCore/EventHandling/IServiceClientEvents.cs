/*
 * Declares the events the service raises toward clients: a job started, finished or failed; the
 * service started, stopped or connected; the connection changed; or settings should be reloaded.
 * Each event is paired with a Raise method, so code holding only this interface can fire it.
 */
using System;

namespace taldario.PDFCreatorServer.Service.ServiceCore.EventHandling
{
    public interface IServiceClientEvents
    {
        event EventHandler<InformJobArgs> JobStarted;
        event EventHandler<InformJobArgs> JobFinished;
        event EventHandler<InformJobArgs> JobFailed;
        event EventHandler ServiceStarted;
        event EventHandler ServiceStopped;
        event EventHandler<InformJobArgs> ServiceConnected;

        event EventHandler<bool> ConnectionChanged;
        event EventHandler RequestReloadSettings;

        void RaiseJobStarted(InformJobArgs args);
        void RaiseJobFinished(InformJobArgs args);
        void RaiseJobFailed(InformJobArgs args);
        void RaiseServiceStarted();
        void RaiseServiceStopped();
        void RaiseServiceConnected(InformJobArgs args);
        void RaiseConnectionChanged(bool isConnected);
        void RaiseRequestReloadSettings();
    }
}
