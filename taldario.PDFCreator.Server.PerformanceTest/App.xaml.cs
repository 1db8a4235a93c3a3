/*
 * Starts the performance test tool. It sets up English translations, then opens the main window
 * only when a PrintDocuments folder exists and RtfPrinter finds at least one document in it.
 * Otherwise it shows a top-most message and does not create the window. StringEventArgs carries a
 * single status text, which the view model receives as test status updates.
 */
using System.Linq;
using System.Windows;
using taldario.PDFCreator.Server.PerformanceTest.GUI;
using taldario.PDFCreator.Server.PerformanceTest.Test;
using taldario.PDFCreator.Shared.Helper;
using taldario.PDFCreator.Shared.Views;

namespace taldario.PDFCreator.Server.PerformanceTest
{
    internal class StringEventArgs : System.EventArgs
    {
        public StringEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; set; }
    }

    public partial class App
    {
        private void App_OnStartup(object sender, StartupEventArgs e)
        {
            TranslationHelper.Instance.InitTranslator("English", null);

            if (!System.IO.Directory.Exists("PrintDocuments"))
            {
                MessageWindow.ShowTopMost("The PrintDocuments folder was not found!", "No PrintData found", MessageWindowButtons.OK, MessageWindowIcon.Exclamation);
                return;
            }

            // The folder check comes first, so GetPrintDocuments is only asked for documents once
            // the folder is known to exist.
            if (!RtfPrinter.GetPrintDocuments().Any())
            {
                MessageWindow.ShowTopMost("The PrintDoucments folder contains no valid documents", "No PrintData found", MessageWindowButtons.OK, MessageWindowIcon.Exclamation);
                return;
            }
            var mainWindow = new MainWindow();
            mainWindow.Show();
        }
    }
}
