using System.Windows;

namespace taldario.PDFCreator.UI.Presentation.Workflow
{
    /// <summary>
    /// Brings a window in front of all others for a moment, so it is not hidden behind them.
    /// </summary>
    public class WpfTopMostHelper : IWpfTopMostHelper
    {
        public void ShowDialogTopMost(Window window, bool activate)
        {
            window.Loaded += (sender, args) => MakeTopMostWindow(window, activate);
            window.ShowDialog();
        }

        public void MakeTopMostWindow(Window window, bool activate)
        {
            window.Topmost = true;
            if (activate)
                window.Activate();
            window.Topmost = false;
        }
    }
}
