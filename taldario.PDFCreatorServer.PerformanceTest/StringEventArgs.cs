/*
 * Event arguments that carry a single text message.
 */
using System;

namespace taldario.PDFCreatorServer.PerformanceTest
{
    class StringEventArgs : EventArgs
    {
        public StringEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; set; }
    }
}
