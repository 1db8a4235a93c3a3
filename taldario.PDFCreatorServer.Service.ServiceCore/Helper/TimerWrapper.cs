/*
 * Wraps a threading timer: Start creates a timer that fires the callback after startTime and then
 * every periodTime, and Dispose stops it if one was started.
 */
using System;
using System.Threading;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Helper
{
    public class TimerWrapper : ITimer
    {
        private Timer _customTimer;

        public void Start(TimerCallback callback, TimeSpan startTime, TimeSpan periodTime)
        {
            _customTimer = new Timer(callback, null, startTime, periodTime);
        }


        public void Dispose()
        {
            _customTimer?.Dispose();
        }
    }
}
