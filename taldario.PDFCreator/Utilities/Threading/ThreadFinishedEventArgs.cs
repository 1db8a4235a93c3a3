/*
 * Carries the finished thread to OnThreadFinished handlers, so a single handler can tell several
 * threads apart.
 */
using System;

namespace taldario.PDFCreator.Utilities.Threading
{
    public class ThreadFinishedEventArgs : EventArgs
    {
        public ThreadFinishedEventArgs(ISynchronizedThread synchronizedThread)
        {
            SynchronizedThread = synchronizedThread;
        }

        public ISynchronizedThread SynchronizedThread { get; }
    }
}
