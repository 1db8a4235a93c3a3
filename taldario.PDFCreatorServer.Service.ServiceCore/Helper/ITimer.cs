/*
 * Declares a disposable timer that runs a callback after a delay and then periodically.
 */
using System;
using System.Threading;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Helper
{
    public interface ITimer : IDisposable
    {
        void Start(TimerCallback callback, TimeSpan startTime, TimeSpan periodTime);
    }
}
