using System.Collections.ObjectModel;
using taldario.PDFCreator.Conversion.Settings;

namespace taldario.PDFCreator.UI.Presentation
{
    /// <summary>
    /// The settings the GUI edits; StoreCurrentSettings hands them to the settings provider.
    /// </summary>
    public interface ICurrentSettingsProvider : ISelectedProfileProvider
    {
        ObservableCollection<ConversionProfile> Profiles { get; }
        void StoreCurrentSettings();

        /// <summary>
        /// Drops the changes: the settings are taken again from the settings provider.
        /// </summary>
        void Reset(bool fullClone);
    }
}
