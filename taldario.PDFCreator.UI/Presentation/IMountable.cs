namespace taldario.PDFCreator.UI.Presentation
{
    /// <summary>
    /// A view model that starts and stops its work when its view is shown and hidden.
    /// </summary>
    public interface IMountable
    {
        void MountView();
        void UnmountView();
    }
}
