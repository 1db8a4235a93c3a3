/*
 * Wraps a Thread whose body runs the given delegate and then, in a finally block, raises
 * OnThreadFinished with this wrapper as sender and as payload.
 */
using System;
using System.Threading;

namespace taldario.PDFCreator.Utilities.Threading
{
    /// <summary>
    /// A thread that raises OnThreadFinished when its work ends, also when the work throws.
    /// </summary>
    public class SynchronizedThread : ISynchronizedThread
    {
        private readonly Thread _thread;

        public SynchronizedThread(ThreadStart threadStart)
        {
            _thread = new Thread(() =>
            {
                try
                {
                    threadStart();
                }
                finally
                {
                    // Raised on the worker thread itself, so handlers must be attached before
                    // Start to be sure of seeing it. When the work throws, the event fires first
                    // and the exception then goes on ending the thread.
                    OnThreadFinished?.Invoke(this, new ThreadFinishedEventArgs(this));
                }
            });
        }

        public string Name
        {
            get => _thread.Name;
            set => _thread.Name = value;
        }

        public event EventHandler<ThreadFinishedEventArgs> OnThreadFinished;

        public void Start()
        {
            _thread.Start();
        }
    }
}
