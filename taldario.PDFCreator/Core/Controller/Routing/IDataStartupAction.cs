namespace taldario.PDFCreator.Core.Controller.Routing
{
    /// <summary>
    /// An action that prepares data; it runs before the main window opens.
    /// </summary>
    public interface IDataStartupAction : IStartupAction
    {
    }
}
