/*
 * Takes a snapshot of the settings and then reports whether they have changed since.
 */
namespace taldario.PDFCreator.UI.Presentation.Helper
{
    public interface ISettingsChanged
    {
        void TakeSettingsSnapshot();
        bool HaveChanged();
    }
}
