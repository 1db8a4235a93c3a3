namespace taldario.PDFCreator.Conversion.ActionsInterface
{
    /// <summary>
    /// Finds the actions of a profile; the server's queues run no actions of their own.
    /// </summary>
    public interface IActionLocator
    {
    }
}
