/*
 * Starts named UI threads, lets a caller await their end, and shuts down.
 */
using System;
using System.Threading.Tasks;

namespace taldario.PDFCreator.Utilities.Threading
{
    public interface IThreadManager
    {
        void StartSynchronizedUiThread(Action action, string name);
        Task WaitForThreads();
        void Shutdown();
    }
}
