namespace taldario.PDFCreator.UI.Presentation
{
    /// <summary>
    /// The window a dialog (an interaction's view) is shown in.
    /// </summary>
    public partial class InteractionHostWindow
    {
        public InteractionHostWindow()
        {
            InitializeComponent();
        }
    }
}
