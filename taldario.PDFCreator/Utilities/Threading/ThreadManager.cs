/*
 * Keeps a locked list of started threads. WaitForThreads joins them one at a time until the list
 * is empty, so threads started while it waits are awaited too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace taldario.PDFCreator.Utilities.Threading
{
    /// <summary>
    /// Runs each UI on a thread of its own (STA) and waits until all have ended.
    /// </summary>
    public class ThreadManager : IThreadManager
    {
        private readonly List<Thread> _threads = new List<Thread>();

        public void StartSynchronizedUiThread(Action action, string name)
        {
            var thread = new Thread(() => action()) { Name = name };
            // The apartment state can only be set before the thread starts.
            thread.SetApartmentState(ApartmentState.STA);
            // Listed before Start, so a waiter cannot find the list empty while this thread is
            // already running.
            lock (_threads)
                _threads.Add(thread);
            thread.Start();
        }

        public async Task WaitForThreads()
        {
            while (true)
            {
                Thread thread;
                lock (_threads)
                {
                    thread = _threads.FirstOrDefault();
                    if (thread == null)
                        return;
                }
                // Join runs on a pool thread, so the awaiting caller is not blocked.
                await Task.Run(() => thread.Join());
                lock (_threads)
                    _threads.Remove(thread);
            }
        }

        public void Shutdown()
        {
            // Only forgets the threads; running ones go on, and a pending WaitForThreads returns
            // after its current join.
            lock (_threads)
                _threads.Clear();
        }
    }
}
