/*
 * Bounded pool that starts each work item on its own named SynchronizedThread and tracks running
 * threads in a list guarded by one lock. Starting fails with NoWorkerException when the list
 * already holds MaxThreads entries; a finished thread removes itself and
 * ThreadFinishedEventHandler is raised.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using taldario.PDFCreator.Utilities.Threading;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Threading
{
    public class CustomThreadPool : IThreadPool
    {
        public const string WorkerThreadName = "QueueWorker";

        private readonly object _lockObject = new object();
        private readonly IList<ISynchronizedThread> _threads = new List<ISynchronizedThread>();

        public EventHandler ThreadFinishedEventHandler { get; set; }

        public CustomThreadPool(int maxThreads)
        {
            MaxThreads = maxThreads;
        }

        public int GetAvailableThreads()
        {
            lock (_lockObject)
            {
                // Lowering MaxThreads below the running count makes this negative, and StartThread
                // keeps failing until enough threads finish.
                return MaxThreads - _threads.Count;
            }
        }

        public int MaxThreads { get; private set; }

        public void SetMaxThreads(int newMaxThreadCount)
        {
            lock (_lockObject)
            {
                MaxThreads = newMaxThreadCount;
            }
        }

        public void StartThread(ThreadStart threadStart)
        {
            var thread = new SynchronizedThread(threadStart) { Name = WorkerThreadName };

            lock (_lockObject)
            {
                // The check and the Add share one lock, so two callers cannot both take the last
                // free slot; re-entering the lock inside GetAvailableThreads is allowed.
                if (GetAvailableThreads() <= 0)
                {
                    throw new NoWorkerException();
                }

                _threads.Add(thread);
            }

            // The finish handler is attached before Start, so a thread that ends quickly is still
            // removed from the list.
            thread.OnThreadFinished += OnThreadFinished;
            thread.Start();
        }

        private void OnThreadFinished(object sender, ThreadFinishedEventArgs threadFinishedEventArgs)
        {
            lock (_lockObject)
            {
                _threads.Remove(threadFinishedEventArgs.SynchronizedThread);
            }

            ThreadFinishedEventHandler?.Invoke(this, new EventArgs());
        }
    }
}
