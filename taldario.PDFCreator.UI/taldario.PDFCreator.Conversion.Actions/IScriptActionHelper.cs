namespace taldario.PDFCreator.Conversion.Actions
{
    /// <summary>
    /// Runs the script of a profile; the server's queues run none, nothing asks it yet.
    /// </summary>
    public interface IScriptActionHelper
    {
    }
}
