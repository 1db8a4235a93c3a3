/*
 * Contract for showing or raising a WPF window above the others, optionally activating it.
 */
using System.Windows;

namespace taldario.PDFCreator.UI.Presentation.Workflow
{
    public interface IWpfTopMostHelper
    {
        void ShowDialogTopMost(Window window, bool activate);
        void MakeTopMostWindow(Window window, bool activate);
    }
}
