/*
 * Thin wrapper that forwards each call to one AutoResetEvent; the members are virtual so a
 * subclass can replace them. Set releases one waiting thread, and WaitOne with a timeout returns
 * false when it expires.
 */
using System.Threading;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Wrapper
{
    public class AutoResetEventWrapper
    {
        private readonly AutoResetEvent _resetEvent;

        public AutoResetEventWrapper(bool initialState)
        {
            _resetEvent = new AutoResetEvent(initialState);
        }

        public virtual bool WaitOne()
        {
            return _resetEvent.WaitOne();
        }

        public virtual bool WaitOne(int millisecondsTimeout)
        {
            return _resetEvent.WaitOne(millisecondsTimeout);
        }

        public virtual void Set()
        {
            _resetEvent.Set();
        }

        public virtual void Reset()
        {
            _resetEvent.Reset();
        }
    }
}
