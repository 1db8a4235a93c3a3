/*
 * Holds a settable list of thread overview entries and a settable change handler. It also defines
 * the three states a server thread can be in: waiting, running or not started.
 */
using System;
using System.Collections.Generic;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.RunningThreads
{
    public interface IServerThreadStateManager
    {
        List<ThreadOverviewInfo> ThreadDataCollectionView { get; set; }
        EventHandler OnChanged { get; set; }
    }

    public enum ThreadStatus
    {
        Waiting,
        Running,
        NotStarted
    }
}
