using System;

namespace taldario.PDFCreator.Conversion.Jobs
{
    /// <summary>
    /// Runs actions on the thread the dispatcher belongs to.
    /// </summary>
    public interface IDispatcher
    {
        void BeginInvoke(Action action);
    }
}
