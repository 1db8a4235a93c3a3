using System.Threading;

namespace taldario.PDFCreator.Core.Services.Logging
{
    public interface ILogCollector
    {
        /// <summary>
        /// Keeps a line that belongs to the job of the current thread, such as converter output.
        /// </summary>
        void AddLog(string message);

        /// <summary>
        /// Logs what was kept for the thread as one entry and forgets it.
        /// </summary>
        void WriteAndClearLogs(Thread thread);
    }
}
