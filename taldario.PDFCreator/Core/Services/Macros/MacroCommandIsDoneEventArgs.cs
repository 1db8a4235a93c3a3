/*
 * Event data giving how a command in a sequence ended, set once in the constructor.
 */
using System;

namespace taldario.PDFCreator.Core.Services.Macros
{
    public class MacroCommandIsDoneEventArgs : EventArgs
    {
        public MacroCommandIsDoneEventArgs(ResponseStatus responseStatus)
        {
            ResponseStatus = responseStatus;
        }

        public ResponseStatus ResponseStatus { get; }
    }
}
