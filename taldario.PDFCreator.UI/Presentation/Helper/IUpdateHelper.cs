namespace taldario.PDFCreator.UI.Presentation.Helper
{
    /// <summary>
    /// Looks for a new version as often as the settings say.
    /// </summary>
    public interface IUpdateHelper
    {
        System.Threading.Tasks.Task UpdateCheckAsync(bool updateSettings);
    }
}
