using System;
using System.Windows;
using System.Windows.Threading;
using taldario.PDFCreator.Conversion.Jobs;

namespace taldario.PDFCreator.UI.Presentation.Wrapper
{
    /// <summary>
    /// The dispatcher of the window's thread, set by the thread that shows the window; before that
    /// the dispatcher of the application, or of the thread that created it when there is none.
    /// </summary>
    public class DispatcherWrapper : IDispatcher
    {
        private readonly Dispatcher _dispatcher = Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;

        public static Dispatcher WindowDispatcher { get; set; }

        public void BeginInvoke(Action action)
        {
            (WindowDispatcher ?? _dispatcher).BeginInvoke(action);
        }
    }
}
