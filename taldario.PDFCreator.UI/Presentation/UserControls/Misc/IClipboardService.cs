namespace taldario.PDFCreator.UI.Presentation.UserControls.Misc
{
    /// <summary>
    /// The clipboard; registered for the tools, nothing asks it yet.
    /// </summary>
    public interface IClipboardService
    {
    }
}
