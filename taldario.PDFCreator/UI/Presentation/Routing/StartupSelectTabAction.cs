namespace taldario.PDFCreator.UI.Presentation.Routing
{
    using taldario.PDFCreator.Core.Controller.Routing;

    /// <summary>
    /// Selects a tab of a tab region when the main window opens; the window runs it.
    /// </summary>
    public class StartupSelectTabAction : IStartupAction
    {
        public StartupSelectTabAction(string region, string tab)
        {
            Region = region;
            Tab = tab;
        }

        public string Region { get; }
        public string Tab { get; }

        public void Execute()
        {
        }
    }
}
