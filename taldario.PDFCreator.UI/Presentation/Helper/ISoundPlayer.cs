namespace taldario.PDFCreator.UI.Presentation.Helper
{
    /// <summary>
    /// Plays the program's sounds; registered for the tools, nothing asks it yet.
    /// </summary>
    public interface ISoundPlayer
    {
    }
}
