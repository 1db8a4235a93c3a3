using System.Threading;

namespace taldario.PDFCreator.Utilities
{
    /// <summary>
    /// A mutex over all sessions of the machine: Acquire takes it when no other process holds it and
    /// returns at once either way.
    /// </summary>
    public class GlobalMutex
    {
        private readonly Mutex _mutex;
        private bool _acquired;

        public GlobalMutex(string name)
        {
            _mutex = new Mutex(false, @"Global\" + name);
        }

        public void Acquire()
        {
            try
            {
                _acquired = _mutex.WaitOne(0);
            }
            catch (AbandonedMutexException)
            {
                _acquired = true;
            }
        }

        public void Release()
        {
            if (_acquired)
                _mutex.ReleaseMutex();
            _acquired = false;
        }
    }
}
