namespace taldario.PDFCreator.UI.Presentation
{
    /// <summary>
    /// One part of the settings that the GUI edits.
    /// </summary>
    public interface ICurrentSettings<T>
    {
        T Settings { get; }
    }
}
