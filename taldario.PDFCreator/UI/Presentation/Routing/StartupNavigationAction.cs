namespace taldario.PDFCreator.UI.Presentation.Routing
{
    using taldario.PDFCreator.Core.Controller.Routing;

    /// <summary>
    /// Navigates a region to a view when the main window opens; the window runs it.
    /// </summary>
    public class StartupNavigationAction : IStartupAction
    {
        public string Region { get; set; }
        public string Target { get; set; }

        public void Execute()
        {
        }
    }
}
