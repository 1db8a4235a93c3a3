namespace taldario.PDFCreator.Core.Controller
{
    public interface ITestPageCreator
    {
        /// <summary>
        /// Writes the test page's PostScript and its .inf into the folder; returns the .inf.
        /// </summary>
        string CreateTestPage(string folder, string printerName);
    }
}
