namespace taldario.PDFCreator.Utilities.Process
{
    /// <summary>
    /// Starts programs; registered for the tools, nothing asks it yet.
    /// </summary>
    public interface IProcessStarter
    {
    }
}
