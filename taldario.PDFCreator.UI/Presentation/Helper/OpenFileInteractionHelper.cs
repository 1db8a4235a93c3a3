/*
 * Shows the standard open dialog with a title and filter; a cancel gives null.
 */
namespace taldario.PDFCreator.UI.Presentation.Helper
{
    public class OpenFileInteractionHelper : IOpenFileInteractionHelper
    {
        public string StartOpenFileInteraction(string title, string filter)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Title = title, Filter = filter };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
