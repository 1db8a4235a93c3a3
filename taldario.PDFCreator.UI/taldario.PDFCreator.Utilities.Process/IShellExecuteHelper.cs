namespace taldario.PDFCreator.Utilities.Process
{
    /// <summary>
    /// Opens files with the program the system has for them; registered, nothing asks it yet.
    /// </summary>
    public interface IShellExecuteHelper
    {
    }
}
