/*
 * Runs the temp-folder clean-up at once on Start and then again about once a day, using a one-shot
 * timer that is re-armed after each firing.
 */
using System;
using System.Threading;
using taldario.PDFCreator.Core.Services;

namespace taldario.PDFCreatorServer.Service.ServiceCore
{
    public class PeriodicTempFolderCleaner : IPeriodicTempFolderCleaner
    {
        private readonly IPdfCreatorFolderCleanUp _pdfCreatorFolderCleanUp;
        private Timer _timer;

        public PeriodicTempFolderCleaner(IPdfCreatorFolderCleanUp pdfCreatorFolderCleanUp)
        {
            _pdfCreatorFolderCleanUp = pdfCreatorFolderCleanUp;
        }

        public void Start()
        {
            CleanTempFolder();
            // Example: Start at time T cleans now and arms the timer to fire at T plus one day.
            SetTimer(TimerCallback, TimeSpan.FromDays(1));
        }

        public void Stop()
        {
            DisposeTimer();
        }

        private void TimerCallback(object state)
        {
            // After this clean-up, Start runs the clean-up a second time and arms a new one-day
            // timer, which keeps the cycle going.
            CleanTempFolder();
            Start();
        }

        private void CleanTempFolder()
        {
            // A span of four days is handed to the clean-up service on every run.
            _pdfCreatorFolderCleanUp.CleanTempFolder(TimeSpan.FromDays(4));
        }

        private void SetTimer(TimerCallback timerCallback, TimeSpan timeSpan)
        {
            // An infinite period disables periodic signaling, so this timer fires only once; the
            // one that fired before is disposed.
            _timer?.Dispose();
            _timer = new Timer(timerCallback, null, timeSpan, Timeout.InfiniteTimeSpan);
        }

        private void DisposeTimer()
        {
            if (_timer == null)
                return;

            _timer.Change(Timeout.Infinite, Timeout.Infinite);
            _timer.Dispose();
            _timer = null;
        }
    }
}
