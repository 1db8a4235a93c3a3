/*
 * Declares a pool that runs ThreadStart delegates, reports free capacity, and exposes a thread
 * limit that can be changed at runtime.
 */
using System;
using System.Threading;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Threading
{
    public interface IThreadPool
    {
        /// <summary>
        /// A property rather than an event, so assigning it replaces the handler.
        /// </summary>
        EventHandler ThreadFinishedEventHandler { get; set; }

        /// <summary>
        /// Returns the amount of free threads.
        /// </summary>
        /// <returns></returns>
        int GetAvailableThreads();

        void StartThread(ThreadStart threadStart);

        int MaxThreads { get; }

        void SetMaxThreads(int newMaxThreadCount);
    }
}
