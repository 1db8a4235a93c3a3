/*
 * Controls a Windows service: it can start, stop and restart it in blocking or asynchronous form,
 * report whether it is running, stopped or present, and announce status changes. Callers may set
 * actions to run when a start or stop fails.
 */
using System;
using System.Threading.Tasks;

namespace taldario.PDFCreatorServer.UI.Presentation.Helper
{
    public interface IPdfCreatorService
    {
        event EventHandler<ServiceStatusChangedEventArgs> StatusChanged;

        void Start();

        void Stop();

        void Restart();

        Task StartAsync();

        Task StopAsync();

        Task RestartAsync();

        bool IsRunning();

        bool IsStopped();

        void Close();

        bool ServiceExists();

        /// <summary>
        /// These actions are write-only, so an implementation can call them but callers cannot read
        /// them back.
        /// </summary>
        Action StartServiceFailedAction { set; }
        Action StopServiceFailedAction { set; }
    }
}
