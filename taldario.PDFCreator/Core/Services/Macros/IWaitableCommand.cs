using System;
using System.Windows.Input;

namespace taldario.PDFCreator.Core.Services.Macros
{
    /// <summary>
    /// A command that tells when it is done, for commands that run one after another.
    /// </summary>
    public interface IWaitableCommand : ICommand
    {
        event EventHandler<MacroCommandIsDoneEventArgs> IsDone;
    }
}
