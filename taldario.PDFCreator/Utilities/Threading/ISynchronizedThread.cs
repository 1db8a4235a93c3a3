/*
 * A named thread that can be started and reports when it has finished.
 */
using System;

namespace taldario.PDFCreator.Utilities.Threading
{
    public interface ISynchronizedThread
    {
        string Name { get; set; }
        event EventHandler<ThreadFinishedEventArgs> OnThreadFinished;
        void Start();
    }
}
